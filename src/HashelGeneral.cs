/*
 * Runs the Hashel mini-boss encounter around the child Hashel behaviour. Start waits briefly,
 * caches Hashel and its Animator, turns him backward and calls Preconfiguration. Rencontre is the
 * intro: camera moves, dialogue blocks, a walk to a fixed point, then Hashel's behaviour is
 * enabled and EngagementCombat is called. Update watches Hashel's hit count and starts FinCombat,
 * which stops the fight, plays two closing dialogues, destroys Hashel and calls ProcedureFin.
 * ProcedureSiVaincu only repositions the reward fairy.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class HashelGeneral : ConstructeurMiniBoss
{
    /// <summary>
    /// Repositioned during Rencontre to the midpoint between Alex and Hashel before the camera
    /// targets it.
    /// </summary>
    [SerializeField] Transform centrageCamera;
    [SerializeField] Transform centrageHashel;
    [SerializeField] GameObject hashel;
    Animator hashelAnimator;

    /// <summary>
    /// Rencontre reads indices 0 to 3 and FinCombat reads indices 0 and 1 of dialoguesFin, so these
    /// arrays need at least four and two entries.
    /// </summary>
    [SerializeField] ProjectDreamDialogues[] dialoguesRencontre;
    [SerializeField] ProjectDreamDialogues[] dialoguesFin;
    
    //Référence.
    Hashel hashelComportement;

    //Méthodes publiques.
    public override IEnumerator Rencontre()
    {
        //Alex se retourne vers Hàshel.
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Droite, ProjectDreamGeneral.AnimatorAlex());
        //Caméra se déplace vers le centre de la zone.
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), centrageHashel);
        // Polls every frame until the camera is within 0.1 units of the target.
        while (!ProjectDreamGeneral.Distance(Camera.main.transform, centrageHashel, 0.1f))
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        yield return new WaitForSeconds(1f);
        //Fait apparaître la boîte de dialogue.
        StartCoroutine(GestionDialogues.instance.Ouverture());
        // Waits the interface opening time so the dialogue starts only once the box is open.
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        //Lance les lignes correspondante.
        GestionDialogues.instance.DemarreDialogue(dialoguesRencontre[0]);
        // RetourneLecture stays true while lines are being read, so the coroutine resumes only
        // after the player finishes the block.
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        //Hàshel se déplace vers la zone où il doit aller.
        Vector3 destinationTempo = new Vector3(-27f, 54, 0);
        // The move runs as its own coroutine; the loop below is what holds Rencontre until Hashel
        // arrives.
        StartCoroutine(ProjectDreamGeneral.DeplacementDestination(5f, destinationTempo, hashel.transform));
        //Attend l'arrivée d'Hàshel.
        while (!ProjectDreamGeneral.Distance(hashel.transform, destinationTempo, 0.1f))
        {
            yield return null;
        }
        //Caméra se déplace entre Hàshel et Alex.
        float posX = ProjectDreamGeneral.TransformAlex().position.x + (hashel.transform.position.x - ProjectDreamGeneral.TransformAlex().position.x) / 2f;
        // The camera point keeps Alex's height; on x it sits halfway, e.g. Alex at -40 and Hashel
        // at -27 give -40 + 13 / 2 = -33.5.
        float posY = ProjectDreamGeneral.TransformAlex().position.y;
        centrageCamera.position = new Vector3(posX, posY, 0);
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), centrageCamera);
        while (!ProjectDreamGeneral.Distance(Camera.main.transform, centrageCamera, 0.1f))
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        //Recommence les dialogues.
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesRencontre[1]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        //Hàshel se retourne vers Alex.
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, hashelAnimator);
        // Blocks 2 and 3 start right after the previous block ends, without reopening the box,
        // with only Hashel's facing changed between them.
        GestionDialogues.instance.DemarreDialogue(dialoguesRencontre[2]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        //Hàshel se retourne vers sa destination.
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Gauche, hashelAnimator);
        GestionDialogues.instance.DemarreDialogue(dialoguesRencontre[3]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        // Hashel's own movement and hit handling only run from here, after the last intro line.
        hashelComportement.enabled = true;
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, ProjectDreamGeneral.AnimatorAlex());
        EngagementCombat();
    }
    public override IEnumerator FinCombat()
    {
        // Clearing CombatEngage first stops Update from starting FinCombat again on later frames.
        hashelComportement.enabled = false;
        CombatEngage = false;
        //Empêche Alex d'attaquer n'importe où.
        StartCoroutine(BlocageIndetermine());
        //Fait apparaître la boîte de dialogue.
        yield return new WaitForSeconds(0.2f);
        // Resets Hashel's special pose and walk state so he stands still, then each character
        // faces the other.
        hashelAnimator.SetFloat("PosesSpeciales", 0);
        hashelAnimator.SetBool("IsMove", false);
        ProjectDreamGeneral.RegardSprite(hashel.transform.position, ProjectDreamGeneral.TransformAlex().position, hashelAnimator);
        ProjectDreamGeneral.RegardSprite(ProjectDreamGeneral.TransformAlex().position, hashel.transform.position, ProjectDreamGeneral.AnimatorAlex());
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        //Lance les lignes correspondante.
        GestionDialogues.instance.DemarreDialogue(dialoguesFin[0]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        //Disparition d'Hàshel.
        hashelAnimator.SetTrigger("Disparait");
        // Gives the Disparait animation one second before the second closing dialogue opens.
        yield return new WaitForSeconds(1f);
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        //Lance les lignes correspondante.
        GestionDialogues.instance.DemarreDialogue(dialoguesFin[1]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        Destroy(hashel);
        ProcedureFin();
    }
    public override void ProcedureSiVaincu()
    {
        if (FeeGagnee != null)
        {
            int idFee = FeeGagnee.GetComponent<Fee>().RetourneID;

            // When VerificationFee returns false for this fairy's ID, the fairy is moved back to
            // PositionFee.
            if(!ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().VerificationFee(idFee))
            {
                //Fée déplacée à sa position de spawn.
                FeeGagnee.transform.position = PositionFee;
            }
        }
    }

    //Fonctions Unity.
    IEnumerator Start()
    {
        // Start runs as a coroutine, so the lookups below happen after a 0.05 second delay instead
        // of on the first frame.
        yield return new WaitForSeconds(0.05f);

        hashelComportement = GetComponentInChildren<Hashel>();
        hashelAnimator = hashel.GetComponent<Animator>();
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, hashelAnimator);
        Preconfiguration();
    }
    void Update()
    {
        //Enclenche la défaite du Mini Boss.
        if (CombatEngage && hashelComportement.CoupsRecus == hashelComportement.CoupsNecessaires)
        {
            // Hashel adds one to coupsRecus per hit, so the equality holds on the deciding hit;
            // FinCombat clears CombatEngage so this starts only once.
            StartCoroutine(FinCombat());
        }
    }
}
