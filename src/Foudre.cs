using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lightning strike that plays its default clip once and destroys itself when that clip ends. The
/// sounds come from animation events.
/// </summary>
public class Foudre : MonoBehaviour
{
    // Composants
    #region
    private Animation anim;
    #endregion

    // Effets sonores
    #region
    [SerializeField] private AudioClip foudreTombe;
    [SerializeField] private AudioClip foudreImpact;
    #endregion

    // Listes des fonctions
    #region Son

    // Par via les événements de l'animation
    public void FoudreTombe()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, foudreTombe);
    }

    public void FoudreImpact()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, foudreImpact);
    }
    #endregion

    // Propriétés
    #region Général
    public Animation Animation
    {
        get { return anim; }
    }
    #endregion

    #region Unity
    IEnumerator Start()
    {
        anim = GetComponent<Animation>();

        // Lance l'animation en premier lieu
        anim.Play();
        
        // Attente de la fin de l'animation pour ensuite supprimer les éléments liés à l'objet
        while (anim.isPlaying == true)
        {
            yield return null;
        }

        Destroy(gameObject);
    }
    #endregion
}
