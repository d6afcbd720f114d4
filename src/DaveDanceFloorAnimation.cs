using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>Classe pour les l'animation des nonoss dans le niveau.</summary>
public class DaveDanceFloorAnimation : MonoBehaviour
{
    /// <summary>Le gameobject parent des nonoss.</summary>
    [SerializeField]
    private GameObject nonossDejaPresents;
    /// <summary>La liste des animator des nonoss complémentaires.</summary>
    List<Animator> animatorsNonoss;
    /// <summary>Le material du réservoir central de la scène.</summary>
    [SerializeField]
    private Material materialReservoir;
    /// <summary>Le script du niveau.</summary>
    private DaveDanceFloor daveDanceFloor;

    /// <summary>Coroutine pour la progression de l'animation au deuxième mouvement jusqu'à 1.2f selon le nombre de notes à ramasser.</summary>
    public IEnumerator AnimationMouvement2()
    {       
        // Spreads 1.2 over the note count. With 4 notes each step is 0.3, taking _Progression from
        // its start at -0.2 to 1.0 after all notes.
        float diviseurAnimation = 1.2f / daveDanceFloor.NombreNotesDeuxiemeMouvement();
        float progressionReservoir = materialReservoir.GetFloat("_Progression") + diviseurAnimation;

        while (materialReservoir.GetFloat("_Progression") <= progressionReservoir)
        {
            materialReservoir.SetFloat("_Progression", Mathf.Lerp(materialReservoir.GetFloat("_Progression"), progressionReservoir, Time.deltaTime * 2));

            yield return null;
        }
    }
    /// <summary>Coroutine pour la progression de l'animation au quatrième mouvement.</summary>
    public IEnumerator AnimationMouvement4()
    {
        // _EmissiveBandes starts at 2 and drops by 1/n per note, reaching 1 after all n notes.
        float diviseurAnimation = 1f / daveDanceFloor.NombreNotesQuatriemeMouvement();
        float progressionReservoir = materialReservoir.GetFloat("_EmissiveBandes") - diviseurAnimation;

        while (materialReservoir.GetFloat("_EmissiveBandes") >= progressionReservoir)
        {
            materialReservoir.SetFloat("_EmissiveBandes", Mathf.Lerp(materialReservoir.GetFloat("_EmissiveBandes"), progressionReservoir, Time.deltaTime * 2));

            yield return null;
        }
    }
    /// <summary>Coroutine pour la progression de l'animation au cinquième mouvement.</summary>
    public IEnumerator AnimationMouvement5()
    {
        // _Emissive starts at 1 and rises by 1/n per note, reaching 2 after all n notes.
        float diviseurAnimation = 1f / daveDanceFloor.NombreNotesCinquiemeMouvement();
        float progressionReservoir = materialReservoir.GetFloat("_Emissive") + diviseurAnimation;

        while (materialReservoir.GetFloat("_Emissive") <= progressionReservoir)
        {
            materialReservoir.SetFloat("_Emissive", Mathf.Lerp(materialReservoir.GetFloat("_Emissive"), progressionReservoir, Time.deltaTime * 2));

            yield return null;
        }
    }
    /// <summary>Coroutine pour ajouter un animateur dans la liste des nonoss complémentaire.</summary>
    public IEnumerator AjoutAnimator(Animator animator)
    {        
        animatorsNonoss.Add(animator);

        // Replays the pose on every animator in the list, one frame apart. A list of n animators
        // takes n frames.
        for (int i = 0; i < animatorsNonoss.Count; i++)
        {
            animatorsNonoss[i].SetFloat("PosesSpeciales", 0);

            yield return new WaitForSeconds(Time.deltaTime);

            animatorsNonoss[i].SetFloat("PosesSpeciales", 0.2f);
        }
    }

    /// <summary>Le programme de l'animation des nonoss est lancé.</summary>
    private void Awake()
    {
        daveDanceFloor = GetComponent<DaveDanceFloor>();

        // Starting values that the three AnimationMouvement coroutines step from.
        materialReservoir.SetFloat("_Emissive", 1);
        materialReservoir.SetFloat("_EmissiveBandes", 2);
        materialReservoir.SetFloat("_Progression", -0.2f);

        // GetComponentsInChildren also includes an Animator on the parent itself, if it has one.
        animatorsNonoss = nonossDejaPresents.GetComponentsInChildren<Animator>().ToList();

        // Le début de l'animation pour les nonoss présents le debut en etant tristes.
        for (int i = 0; i < animatorsNonoss.Count; i++)
        {
            animatorsNonoss[i].SetFloat("PosesSpeciales", 0.2f);
        }
    }
}
