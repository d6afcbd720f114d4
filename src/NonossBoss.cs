/*
 * A Nonoss enemy staged inside the Baron fight. Start hides it with a fully transparent color,
 * disables the Nonoss behaviour and sets its detection tolerance to 100. Apparait makes it visible
 * in pose 0.2, and DevientActif plays pose 0.4 until the ActiveDanseFinie animation event, then
 * retags the object and enables Nonoss. OnDestroy adds one to the parent Baron's CompteNonoss.
 */
using System.Collections;
using UnityEngine;

public class NonossBoss : MonoBehaviour
{
    //Déclaration des variables.
    bool danseFinie;

    SpriteRenderer sprite;
    Animator animator;

    [SerializeField] AudioClip tournoie;
    [SerializeField] AudioClip effervescance;

    //Références.
    Nonoss nonossComportement;
    BaronVonBlacktruveGeneral baronVonBlacktruveGeneral;

    //Méthodes publiques.
    public IEnumerator DevientActif()
    {
        //Effet sonore.
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, tournoie);
        //Active l'animation 4.
        animator.SetFloat("PosesSpeciales", 0.4f);
        //Enclenche son comportement classique.
        while (!danseFinie)
        {
            // Polls roughly once per frame until the animation event sets danseFinie.
            yield return new WaitForSeconds(Time.deltaTime);
        }
        // The EnemyStrong1 tag and the Nonoss behaviour are applied only after the dance ends.
        gameObject.tag = "EnemyStrong1";
        animator.SetFloat("PosesSpeciales", 0f);
        nonossComportement.enabled = true;
    }
    public void JoueEffervescance()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, effervescance);
    }

    //Animations.
    public void ActiveDanseFinie()
    {
        danseFinie = true;
    }

    //Méthodes publiques.
    public void Apparait()
    {
        //Active sa pose 2.
        animator.SetFloat("PosesSpeciales", 0.2f);
        //Le sprite regarde le joueur.
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, animator);
        //Le sprite devient visible.
        sprite.color = new Color(1f, 1f, 1f, 1f);
    }

    //Fonctions Unity.
    void Start()
    {
        //Assignation de variable.
        nonossComportement = GetComponent<Nonoss>();
        sprite = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        // Alpha 0 keeps the enemy invisible until Apparait restores full opacity.
        sprite.color = new Color(0f, 0f, 0f, 0f);
        nonossComportement.enabled = false;
        nonossComportement.TolerenceDetection = 100f;
        GetComponent<Animator>().SetBool("Danse", false);
        baronVonBlacktruveGeneral = GetComponentInParent<BaronVonBlacktruveGeneral>();
    }
    void OnDestroy()
    {
        // Relies on Start having found the parent BaronVonBlacktruveGeneral.
        baronVonBlacktruveGeneral.CompteNonoss++;
    }
}
