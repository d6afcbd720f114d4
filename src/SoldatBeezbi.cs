/*
 * Picks one of three simple dialogues from the quest flags also used by SergentBibi: index 0
 * before the quest starts, 1 while it runs and 2 once it is finished.
 */
using UnityEngine;

public class SoldatBeezbi : ConstructeurPNJ
{
    #region Variables
    private int evolutionDialogue;
    #endregion

    #region Serialized    
    [SerializeField] private ProjectDreamDialogues[] dialogue;
    #endregion

    #region Fonctions

    public override void Execution()
    {
        // The finished flag is checked first, so it takes priority over QueteCollectablesLocaux.
        // The true and false checks cover every case, so evolutionDialogue is always reassigned
        // and the dialogue array needs at least three entries.
        if(ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().QueteCollectablesLocauxFinie == true)
        {
            evolutionDialogue = 2;
        }
        else if(ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().QueteCollectablesLocaux == false)
        {
            evolutionDialogue = 0;
        }
        else if(ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().QueteCollectablesLocaux == true)
        {
            evolutionDialogue = 1;
        }

        StartCoroutine(DialogueSimple(dialogue[evolutionDialogue]));
    }
    #endregion

    #region FonctionsConstructeur
    public override void OnAction()
    {
        if (AlexProche == true && Interaction == false && ProjectDreamGeneral.Alex().Blocage == false)
        {
            Execution();
        }
    }
    #endregion
}
