/*
 * Mini boss that chases the player and flees to the point opposite the player for half a second
 * after each blow. It is marked defeated after coupsNecessaires blows, and CoupsRecus and
 * CoupsNecessaires expose its progress.
 */
using System.Collections;
using UnityEngine;

public class MiniBossStandard : ConstructeurEnnemi
{
    [SerializeField]
    int coupsNecessaires = 6;
    bool estFrappe;
    int coupsRecus;
    float memoireVitesse;
    string tagParDefaut;
    string tagSiFrappe = "Untagged";

    [SerializeField]
    AudioClip frappe;
    [SerializeField]
    AudioClip cri;

    ConstructeurMiniBoss miniBossGeneral;

    /// <summary>
    /// Does nothing except wait one frame.
    /// </summary>
    public override IEnumerator EstVaincu()
    {
        yield return null;
    }
    IEnumerator EstFrappe()
    {
        EffetFrappe();

        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, frappe);
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREINTERACTION, cri);

        Animator.SetBool("Blesse", true);

        // Speed triples during the half-second flinch; memoireVitesse restores it afterward.
        Velocite *= 3;
        coupsRecus++;

        yield return new WaitForSeconds(.5f);

        // With the default of 6, the sixth blow sets Vaincu instead of resetting, so the tag,
        // speed and estFrappe stay in their hit state.
        if (coupsRecus < coupsNecessaires)
        {
            gameObject.tag = tagParDefaut;
            Velocite = memoireVitesse;
            estFrappe = false;
        }

        else Vaincu = true;

        Animator.SetBool("Blesse", false);
    }
    public override void Deplacement()
    {
        if (transform.position != Destination)
        {
            Animator.SetBool("IsMove", true);

            transform.position = Vector3.MoveTowards(transform.position, Destination, Velocite * Time.fixedDeltaTime);
        }
        else Animator.SetBool("IsMove", false);
    }

    public int CoupsRecus { get { return coupsRecus; } }
    public int CoupsNecessaires { get { return coupsNecessaires; } }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "PlayerBlow" || collision.gameObject.name == "ChargeSolTrigger")
        {
            // estFrappe blocks further blows until EstFrappe finishes, and the tag stays Untagged
            // for the same time.
            if (!estFrappe && InstanceFrappe == null)
            {
                estFrappe = true;

                //Actualiser le tag
                gameObject.tag = tagSiFrappe;

                StartCoroutine(EstFrappe());
            }
        }
    }

    private void Awake()
    {
        // Captures the starting tag and speed so EstFrappe can restore them after each blow.
        tagParDefaut = gameObject.tag;
        miniBossGeneral = GetComponentInParent<ConstructeurMiniBoss>();
        memoireVitesse = Velocite;
    }
    public override void Update()
    {
        if (!Vaincu)
        {
            ProjectDreamGeneral.RegardSprite(transform.position, Destination, Animator);

            // While flinching, Destination becomes the point opposite the player, so the boss
            // flees instead of chasing.
            if (!estFrappe)
                Destination = ProjectDreamGeneral.TransformAlex().position;

            else Destination = ProjectDreamGeneral.CalculPositionOpposee(transform.position, ProjectDreamGeneral.TransformAlex().position);
        }

        //Désactiver script si Alex n'est plus dans son état normal
        if (ProjectDreamGeneral.Alex().RetourneEtat != PlayerBehavior.Etat.Normal)
            enabled = false;
    }
}
