using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Test character that gives a different answer depending on the player's choice.
/// </summary>
public class TestPNJ : ConstructeurPNJ
{
    /*
    Le pnj est situé dans un endroit sans dialogue script, avec seulement des dialogues, mouvements
    et animations d'orientation. 
    Son comportement dépends du joueur, il fera différents dialogues dépendant de ses réponses.    
    
    Celui-ci est pour des tests de gameplay
    */

    #region Variables
    private enum Etape
    {
        Etape1,
        Etape2
    }
    [SerializeField] private Etape etape;
    public ProjectDreamDialogues dialogue;
    public ProjectDreamDialogues dialogueReponse1;
    public ProjectDreamDialogues dialogueReponse2;
    public Choix choix;
    #endregion

    #region Execution
    IEnumerator Etape1()
    {
        ProcedureBlocage();

        StartCoroutine(ExecutionDialogue(dialogue, true));
        // Waits until the first dialogue has finished reading, so the choice result read next is
        // final.
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        // Only result 1 takes the first branch, which also starts a 10-second timer. Any other
        // result takes the second branch and turns the character to Devant.
        if (Choix.instance.RetourneResultat() == 1)
        {
            StartCoroutine(ExecutionDialogue(dialogueReponse1, true));
            ProjectDreamGeneral.ChronoActive(10);
        }        
        else
        {
            StartCoroutine(ExecutionDialogue(dialogueReponse2, true));
            ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, Animator);
        }

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        // One more frame before unblocking, so the input that closed the dialogue is not also
        // handled as a new action.
        yield return null;

        ProcedureDeblocage();
    }

    public override void Execution()
    {
        // Only Etape1 has a behaviour. Etape2 does nothing.
        switch (etape) 
        {
            case Etape.Etape1:
                StartCoroutine(Etape1());
            break;
        }

    }
    #endregion

    public override void OnAction()
    {
        if (AlexProche && !Interaction)
        {
            Execution();
        }
    }
}
