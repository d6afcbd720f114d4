using UnityEngine;

/// <summary>
/// A non-player character that only delivers its dialogue.
/// </summary>
public class SimplePNJ : ConstructeurPNJ
{
    /*
    Script simple pour un pnj texte uniquement. Il est composé d'une variable boolean y est
    associée à l'animator. Lorsque il est vrai, il arrête le personnage comme si le personnage
    était occupé.

    Ce PNJ s'oriente vers le joueur si l'option choisie dans l'inspecteur est activé.
    */

    #region Variables
    [SerializeField] private ProjectDreamDialogues dialogue;

    [SerializeField] private bool orientationVersAlexConstante;
    #endregion

    #region Heritage des methodes
    public override void Execution()
    {
        StartCoroutine(DialogueSimple(dialogue));
    } 

    private void Update()
    {
        // With the option off, the character keeps the orientation it was given.
        if (orientationVersAlexConstante) 
        {
            ProjectDreamGeneral.RegardSprite(SpriteRenderer.transform.position, ProjectDreamGeneral.TransformAlex().position, Animator);        
        }
    }

    public override void OnAction() 
    {
        // Same guard as the other characters: the player must be close, not already talking and
        // not blocked.
        if (AlexProche && !Interaction && !ProjectDreamGeneral.Alex().Blocage)
        {
            Execution();
        }
    }
    #endregion
}
