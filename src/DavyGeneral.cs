/*
 * Stages a mini-boss encounter in three waves. First, Rencontre plays two dialogues, sends the
 * boss Davy off to a perch, and activates the first group of mosquitoes. Each MoussTiqueDavy adds
 * to MousTiqueCompte when destroyed. Update watches that count against the wave sizes: it launches
 * the second wave, then brings Davy down for a dialogue and the fight. When Davy's hit count
 * reaches its target, FinCombat plays the closing dialogue, removes Davy, drops a crate and
 * removes the blocker. ProcedureSiVaincu restores that end state when the encounter was already
 * won.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DavyGeneral : ConstructeurMiniBoss
{
    /// <summary>
    /// These are the landing points for the second wave, indexed in step with moussTiquesVague2 and
    /// moussTiqueVague2Ombre, so both arrays need at least as many entries.
    /// </summary>
    [SerializeField]private Vector3[] moussTiqueRassemblement; 

    /// <summary>
    /// vague is matched against each MoussTiqueDavy's own wave number: 1 enables the first group, 2
    /// the second, and 3 means Davy is fighting.
    /// </summary>
    private int vague;
    private int moussTiqueCompte;
    private int moussTiqueAVaincre;
    /// <summary>
    /// This is Davy's starting position, recorded in Start so that DavyVaCombattre can jump him
    /// back to it.
    /// </summary>
    private Vector3 positionDavy;
    /// <summary>
    /// This is the crate's final resting spot; FinCombat waits for the crate to reach it, and
    /// ProcedureSiVaincu places it there directly.
    /// </summary>
    private Vector3 positionCaisse = new(0.5f,6.5f);

    [SerializeField]private GameObject davy,atterrissageMoussTique, bloqueur, grosseCaisse;
    [SerializeField]private GameObject[] moussTiquesVague1,moussTiquesVague2, moussTiqueVague2Ombre;
    [SerializeField]private Animator davyAnimator;
    [SerializeField]private AudioClip sautDavy, aterrisageCaisse;
    private MiniBossStandard davyComportement;
    [SerializeField]private ProjectDreamDialogues[] dialogues;

    public int MousTiqueCompte { get => moussTiqueCompte; set => moussTiqueCompte = value; }
    public int Vague { get => vague; set => vague = value; }
    private void Start()
    {
        davyComportement = GetComponentInChildren<MiniBossStandard>();
        positionDavy = davy.transform.position;

        Preconfiguration();
        // Example: with 3 first-wave and 4 second-wave mosquitoes, wave two starts after 3 deaths
        // and Davy fights after 7.
        moussTiqueAVaincre = moussTiquesVague1.Length + moussTiquesVague2.Length;
    }
    private void Update()
    {
        if (CombatEngage)
        {
            // Each check uses equality together with the wave number, so it fires once. The
            // started coroutine raises vague at once, which stops Update from restarting it on the
            // next frame.
            if (moussTiqueCompte == moussTiquesVague1.Length && vague == 1)
            {
                StartCoroutine(DebutSecondeVague());
            }
            if (moussTiqueCompte == moussTiqueAVaincre && vague == 2)
            {
                StartCoroutine(DavyVaCombattre());
            }
            // FinCombat clears CombatEngage first, so this branch does not keep starting new
            // FinCombat coroutines.
            if(davyComportement.CoupsRecus == davyComportement.CoupsNecessaires)
            {
                StartCoroutine(FinCombat());
            }
        }
    }
    /// <summary>
    /// Moves the camera onto Davy and waits until it arrives. It then plays dialogues 0 and 1,
    /// jumps Davy to his perch, engages the combat and activates the first wave.
    /// </summary>
    public override IEnumerator Rencontre()
    {
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), davy.transform);
        // The loop polls the camera distance each frame until it is within 0.1 units of Davy.
        while (!ProjectDreamGeneral.Distance(Camera.main.transform, davy.transform, 0.1f))
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        yield return new WaitForSeconds(1);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, davyAnimator);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        
        GestionDialogues.instance.DemarreDialogue(dialogues[0]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, davyAnimator);

        GestionDialogues.instance.DemarreDialogue(dialogues[1]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        Vector3 positionSaut = new(-2,18.5f,0);
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE,sautDavy);
        StartCoroutine(ProjectDreamGeneral.Saut(30, positionSaut, davy));
        EngagementCombat();

        // Setting Actif only arms the first-wave mosquitoes; MoussTiqueDavy enables their
        // behaviour once vague matches their wave.
        for (int i = 0; i < moussTiquesVague1.Length; i++)
        {
            moussTiquesVague1[i].GetComponent<MoussTiqueDavy>().Actif = true;
        }
        // Raising vague here lets the first wave start and lets Update begin watching for the end
        // of wave one.
        vague++;
        yield return new WaitForSeconds(1);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, davyAnimator);
    }
    /// <summary>
    /// Ends the fight with a closing dialogue and Davy leaving. It then pans to the blocker, drops
    /// the crate and removes the blocker before ProcedureFin.
    /// </summary>
    public override IEnumerator FinCombat()
    {
        davyComportement.enabled = false;
        CombatEngage = false;
        // BlocageIndetermine starts the lock for the closing sequence; DavyVaCombattre later lifts
        // it by clearing BlocageIndetermineBool.
        StartCoroutine(BlocageIndetermine());
        yield return new WaitForSeconds(0.2f);
        davyAnimator.SetBool("IsMove",false);
        ProjectDreamGeneral.RegardSprite(davy.transform.position, ProjectDreamGeneral.TransformAlex().position, davyAnimator);
        // The two RegardSprite calls make Davy and the player face each other.
        ProjectDreamGeneral.RegardSprite(ProjectDreamGeneral.TransformAlex().position, davy.transform.position, ProjectDreamGeneral.AnimatorAlex());

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);

        GestionDialogues.instance.DemarreDialogue(dialogues[3]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        Vector3 positionSaut = new(davy.transform.position.x,18.5f,0);
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE,sautDavy);
        StartCoroutine(ProjectDreamGeneral.Saut(100, positionSaut,davy));
        yield return new WaitForSeconds(1.5f);
        ProjectDreamGeneral.NouvelleMusique(MusiqueApres,1);
        // Davy is destroyed only after the 1.5 s wait, which gives the jump time to carry him
        // upward first.
        Destroy(davy);
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), bloqueur.transform);
        while (!ProjectDreamGeneral.Distance(Camera.main.transform, bloqueur.transform,0.1f))
        {
            yield return null;
        }

        yield return new WaitForSeconds(1);
        grosseCaisse.GetComponent<Animation>().Play("ArchipelPacifiqueCaisseBlackEye");
        // Unity's Vector3 equality allows only a tiny difference, so the crate animation must
        // finish on positionCaisse for this loop to end.
        while(grosseCaisse.transform.position != positionCaisse)
        {
            yield return null;
        }
        grosseCaisse.GetComponentInChildren<ParticleSystem>().Play();
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE,aterrisageCaisse);
        yield return new WaitForSeconds(2f);
        Destroy(bloqueur);
        ProcedureFin();
    }
    /// <summary>
    /// Brings each second-wave mosquito in one at a time. Each shows a shadow 1.5 units below it,
    /// jumps to its landing point and spawns a landing effect at the shadow. The shadow is then
    /// removed, and the mosquito is armed after a 0.5 s pause.
    /// </summary>
    private IEnumerator DebutSecondeVague()
    {
        vague++;
        
        for (int i = 0; i < moussTiquesVague2.Length; i++)
        {
            // The effect position is captured before the jump, so the landing effect appears where
            // the shadow was placed.
            Vector3 positionEffet = new(moussTiquesVague2[i].transform.position.x,moussTiquesVague2[i].transform.position.y - 1.5f);
            moussTiqueVague2Ombre[i].transform.position = positionEffet;
            StartCoroutine(ProjectDreamGeneral.Saut(60,moussTiqueRassemblement[i],moussTiquesVague2[i]));
       
            while(!ProjectDreamGeneral.Distance(moussTiquesVague2[i].transform,moussTiqueRassemblement[i],0.1f))
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
            Instantiate(atterrissageMoussTique,positionEffet,Quaternion.identity);
            Destroy(moussTiqueVague2Ombre[i]);
            yield return new WaitForSeconds(0.5f);
            // The next mosquito starts its jump only after this one has landed and been armed, so
            // the drops happen in sequence.
            moussTiquesVague2[i].GetComponent<MoussTiqueDavy>().Actif = true;
        }
    }
    /// <summary>
    /// Moves vague to 3, locks control and jumps Davy back to his recorded start. It faces him and
    /// the player toward each other and plays dialogue 2, then unlocks control and enables Davy's
    /// combat behaviour.
    /// </summary>
    private IEnumerator DavyVaCombattre()
    {
        vague++;
        StartCoroutine(BlocageIndetermine());
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE,sautDavy);

        Vector3 positionSaut = positionDavy;
        StartCoroutine(ProjectDreamGeneral.Saut(90, positionSaut, davy));
        while (!ProjectDreamGeneral.Distance(davy.transform,positionSaut,0.1f))
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        ProjectDreamGeneral.RegardSprite(davy.transform.position, ProjectDreamGeneral.TransformAlex().position, davyAnimator);
        ProjectDreamGeneral.RegardSprite(ProjectDreamGeneral.TransformAlex().position, davy.transform.position, ProjectDreamGeneral.AnimatorAlex());
        Instantiate(atterrissageMoussTique, davy.transform);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[2]);
        
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        // The lock and Davy's behaviour are released only after the dialogue has finished reading.
        BlocageIndetermineBool = false;
        davyComportement.enabled = true;
    }
    /// <summary>
    /// Restores the post-fight layout for an encounter that is already won: no blocker, and the
    /// crate in its final spot.
    /// </summary>
    public override void ProcedureSiVaincu()
    {
        Destroy(bloqueur);
        grosseCaisse.transform.position = positionCaisse;

        if(FeeGagnee != null)
        {
            int idFee = FeeGagnee.GetComponent<Fee>().RetourneID;

            // The fairy is moved to PositionFee only when the world record does not yet hold it.
            if(!ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().VerificationFee(idFee))
            {
                FeeGagnee.transform.position = PositionFee;
            }
        }
    }
}
