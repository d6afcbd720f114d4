/*
 * Runs a hide-and-seek NPC. A first talk offers a game, and any choice other than 1 makes the
 * ghost vanish and reappear at cachette[0]. Each time the player finds and talks to it, Trouve
 * plays the next dialogue and moves it to the next hiding spot. The fourth find ends the game,
 * spawns a fairy, saves and removes the ghost. PunkghostAnimation signals when each appear or
 * vanish animation has finished, and parle keeps a second conversation from starting while one is
 * running.
 */
using System.Collections;
using UnityEngine;

public class Punkghost : ConstructeurPNJ
{
    /// <summary>
    /// Hiding spots indexed by etape, from 0 to 3.
    /// </summary>
    private Vector3[] cachette = { new Vector3(-7.5f, 15.5f, 0), new Vector3(69.5f, 13, 0), new Vector3(-58.5f, 37, 0), new Vector3(60f, 82.5f, 0) };

    /// <summary>
    /// jeuCommencer is only set in this instance and never read from saved data, so after a reload
    /// a player who has already spoken gets PremierRefusOuParti again. parle is set while a talk or
    /// move runs and is cleared after it.
    /// </summary>
    private bool jeuCommencer, parle;
    private int etape;

    [SerializeField] private Vector3 positionFee;
    [SerializeField] private GameObject parent, apparenceCache, fee, apparitionFee;
    [SerializeField] private AudioClip jingleFee;
    private PunkghostAnimation punkghostAnimation;

    /// <summary>
    /// premiersDialogues is read at indexes 0 (first meeting), 1 (game start), 2 (after choice 1)
    /// and 3 (later offer); diaolguesDurantLeJeu needs one entry per find, at indexes 0 to 3.
    /// </summary>
    public ProjectDreamDialogues[] premiersDialogues, diaolguesDurantLeJeu;

    private IEnumerator PremiereRencontre()
    {
        StartCoroutine(ExecutionDialogue(premiersDialogues[0], true));
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        if (Choix.instance.RetourneResultat() == 1)
        {
            StartCoroutine(ExecutionDialogue(premiersDialogues[2], true));
            while (GestionDialogues.instance.RetourneLecture())
            {
                yield return null;
            }

            ProcedureDeblocage();

            // parle stays true for 1.5 s after unblocking, so no new talk can start during that
            // time.
            yield return new WaitForSeconds(1.5f);
            parle = false;
        }
        else
        {
            StartCoroutine(CommenceJeu());                
        }
        
        // CommenceJeu is only started, not awaited, so this flag is saved at once in both
        // branches.
        ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().PunkghostDejaParle = true;
        ProjectDreamGeneral.GameManager().Sauvegarde();
    }

    private IEnumerator PremierRefusOuParti()
    {
        StartCoroutine(ExecutionDialogue(premiersDialogues[3], true));
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        if (Choix.instance.RetourneResultat() == 1)
        {
            StartCoroutine(ExecutionDialogue(premiersDialogues[2], true));
            while (GestionDialogues.instance.RetourneLecture())
            {
                yield return null;
            }

            ProcedureDeblocage();

            yield return new WaitForSeconds(1.5f);
            parle = false;                
        }
        else
        {
            StartCoroutine(CommenceJeu());
        }
    }

    private IEnumerator CommenceJeu()
    {
        jeuCommencer = true;

        StartCoroutine(ExecutionDialogue(premiersDialogues[1], true));
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        Animator.SetTrigger("Disparait");

        // Waits for PunkghostAnimation to report the end of the vanish animation, then resets the
        // flag so that the next wait blocks again.
        while (!punkghostAnimation.AnimationFinie)
        {
            yield return null;
        }
        
        punkghostAnimation.AnimationFinie = false;

        StartCoroutine(SeCache());
    }

    private IEnumerator Trouve()
    {
        Animator.SetTrigger("Apparait");

        while (!punkghostAnimation.AnimationFinie)
        {
            yield return null;
        }

        punkghostAnimation.AnimationFinie = false;

        StartCoroutine(ExecutionDialogue(diaolguesDurantLeJeu[etape], true));
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        
        Animator.SetTrigger("Disparait");

        while (!punkghostAnimation.AnimationFinie)
        {
            yield return null;
        }

        punkghostAnimation.AnimationFinie = false;

        // Trace: after CommenceJeu the ghost hides at cachette[0]. The finds at etape 0, 1 and 2
        // play that dialogue and move it to cachette[1], [2] and [3]. The find at etape 3 plays
        // the last dialogue and ends the game.
        if (etape < 3)
        {
            etape++;
            StartCoroutine(SeCache());
        }
        else
        {
            DialoguePossible.SetActive(false);
            ColliderPrincipal.enabled = false;
            apparenceCache.SetActive(false);

            Animator.SetTrigger("Disparait");

            ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().PunkghostFini = true;
            fee.transform.position = positionFee;
            Instantiate(apparitionFee, fee.transform);
            ProjectDreamGeneral.Jingle(jingleFee, false);

            ProjectDreamGeneral.GameManager().Sauvegarde();

            yield return new WaitForSeconds(1f);

            ProcedureDeblocage();

            Destroy(GetComponent<Collider2D>());
            yield return new WaitForSeconds(6f);
            parent.SetActive(false);
        }
    }

    private IEnumerator SeCache()
    {
        transform.parent.position = cachette[etape];

        yield return new WaitForSeconds(Time.deltaTime);
        apparenceCache.SetActive(true);
        yield return new WaitForSeconds(Time.deltaTime);

        // Clearing AlexProche after the move keeps OnAction from firing until the player is
        // flagged as near again.
        AlexProche = false;

        ProcedureDeblocage();

        parle = false;
    }

    public override void Execution()
    {
        if(!ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().PunkghostFini)
        {
            if(!parle)
            {
                parle = true;
                ProcedureBlocage();

                // Three cases: never spoken, spoken but no game running, and game running.
                if (!jeuCommencer && !ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().PunkghostDejaParle)
                {
                    StartCoroutine(PremiereRencontre());

                    return;
                }

                if (!jeuCommencer && ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().PunkghostDejaParle)
                {
                    StartCoroutine(PremierRefusOuParti());

                    return;
                }

                if (jeuCommencer)
                {
                    StartCoroutine(Trouve());
                }
            }
        }
    }

    public override void Start()
    {
        ConfigurationPreremplie();

        punkghostAnimation = GetComponentInParent<PunkghostAnimation>(true);

        ProjectDreamGeneral.RegardSpriteIdependant(OrientationBase, Animator);

        if (ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().PunkghostFini)
        {
            if(fee != null)
            {
                int id = fee.GetComponent<Fee>().RetourneID;
                if (!ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().VerificationFee(id))
                {
                    fee.transform.position = positionFee;
                }
            }
                        
            // A finished ghost removes its whole parent object as soon as the scene starts, after
            // restoring the fairy if VerificationFee returns false.
            Destroy(transform.parent.gameObject);
        }
    }

    public override void OnAction()
    {
        if (AlexProche && !Interaction && !ProjectDreamGeneral.Alex().Blocage)
        {
            Execution();
        }
    }
}
