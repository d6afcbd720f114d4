/*
 * Sets up a fairy character: Start picks an animator variant and a light colour from numeroFee,
 * Update keeps the sprite turned towards Alex every frame, and OnAction starts the assigned
 * dialogue when the inherited conditions allow.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class FeeSanctuaire : ConstructeurPNJ
{
    #region Variables
    [SerializeField] private int numeroFee;
    [SerializeField] private Color[] couleurLight;
    private Light2D eclatFee;
    [SerializeField] private ProjectDreamDialogues dialogue;
    #endregion

    #region Execution
    public override void Execution()
    {
        StartCoroutine(DialogueSimple(dialogue));
    }
    #endregion

    #region Start
    public override void Start()
    {
        ConfigurationPreremplie();

        // numeroFee also indexes couleurLight below, so that array needs at least numeroFee + 1
        // entries; with numeroFee 2, the third colour is used.
        Animator.SetInteger("FeeID", numeroFee);

        eclatFee = GetComponentInParent<Light2D>();
        eclatFee.color = couleurLight[numeroFee];
    }
    #endregion

    #region Update et OnAction
    private void Update()
    {
        ProjectDreamGeneral.RegardSprite(SpriteRenderer.transform.position, ProjectDreamGeneral.TransformAlex().position, Animator);        
    }

    public override void OnAction()
    {
        if (AlexProche && !Interaction && !ProjectDreamGeneral.Alex().Blocage)
        {
            Execution();
        }
    }
    #endregion
}
