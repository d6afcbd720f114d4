using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Same flow as TestPNJ, with the dialogues held in one array.
/// </summary>
public class TestPNJ2 : ConstructeurPNJ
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
    public ProjectDreamDialogues[] dialogue;
    public Choix choix;
    #endregion

    #region Execution
    IEnumerator Etape1()
    {
        ProcedureBlocage();

        // The array needs at least three entries: the question, then the answers for result 1 and
        // for any other result.
        StartCoroutine(ExecutionDialogue(dialogue[0], true));
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        if (Choix.instance.RetourneResultat() == 1)
        {
            StartCoroutine(ExecutionDialogue(dialogue[1], true));
        }
        else
        {
            StartCoroutine(ExecutionDialogue(dialogue[2], true));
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
