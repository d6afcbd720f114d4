/*
 * Scripts one dancing enemy through a sequence of jumps, dance poses and walks. Configuration
 * picks the sequence and its destinations. The first FixedUpdate after that starts the matching
 * coroutine, once only. Each sequence begins with Saut, which raises sautFini when it lands. The
 * enemy then becomes a solid body and holds a pose until PasDeDanseFini raises pasDeDanseFini. Two
 * of the sequences end in SautFinal, which strips the physics parts, gives the animator to
 * DaveDanceFloorAnimation and disables this component.
 */
using System.Collections;
using UnityEngine;

public class NonossDanseur : MonoBehaviour
{
    /// <summary>
    /// Only set from the inspector or by the five-argument Configuration.
    /// </summary>
    public Vector3 DestinationSPC => destinationSPC;

    public enum TypeComportement
    {
        None,

        /// <summary>
        /// Ce type de comportement est utilisé pour le premier mouvement de DaveDanceFloor
        /// </summary>
        TournoieSimplement,

        /// <summary>
        /// Ce type de comportement est utilisé pour le deuxième mouvement de DaveDanceFloor
        /// </summary>
        PointAVersPointB,

        /// <summary>
        /// Ce type de comportement est utilisé pour le quatrième mouvement de DaveDanceFloor
        /// </summary>
        AllerRetour
    }

    /// <summary>
    /// Holds None until Configuration runs, and FixedUpdate starts no routine while it is None.
    /// </summary>
    TypeComportement typeComportement;

    /// <summary>
    /// Permet de savoir quand le Nonos a fini de danser
    /// </summary>
    private bool pasDeDanseFini;

    /// <summary>
    /// Permet de savoir quand le Nonos arrête de danser pour prendre un élan pour un saut
    /// </summary>
    private bool enMouvement;

    /// <summary>
    /// Permet de savoir s'il y a sol sous le Nonos 
    /// </summary>
    private bool toucheSol;

    /// <summary>
    /// Permet de savoir si le Nonos vient de terminer le saut qui l'a ramené sur scène
    /// </summary>
    private bool sautFini;

    /// <summary>
    /// Permet de couper les sons spécifiques au Nonos
    /// </summary>
    private bool silencieux;

    /// <summary>
    /// Première destination du Nonos
    /// </summary>
    [SerializeField]
    Vector3 destination1;

    /// <summary>
    /// Deuxième destination du Nonos
    /// </summary>
    [SerializeField]
    Vector3 destination2;

    /// <summary>
    /// Troisième destination du Nonos, utilisé uniquement pour le grand final
    /// </summary>
    [SerializeField]
    Vector3 destinationSPC;

    /// <summary>
    /// Index 0 and 1 are the corners of the ground-check rectangle, so the array needs at least two
    /// entries.
    /// </summary>
    [SerializeField]
    Transform[] detectionSol;

    /// <summary>
    /// Passed to DeplacementCourbe3D in Saut, together with deplacementDelta and a height of 1.5.
    /// </summary>
    float vitesseSaut = 1.25f;
    float deplacementDelta = .9f;

    Animator animator;
    BoxCollider2D colliderPrincipal;
    Rigidbody2D rb;

    [SerializeField]
    AudioClip saut;

    [SerializeField]
    AudioClip effervescense;

    [SerializeField]
    AudioClip tournoie;

    DaveDanceFloor daveDanceFloor;

    /// <summary>
    /// Jumps to destination1, turns into a solid enemy in pose 0.4 until the dance ends, then takes
    /// the final jump to destination2.
    /// </summary>
    IEnumerator TournoieSimplement()
    {
        StartCoroutine(Saut(destination1));
        while (!sautFini)
        {
            yield return null;
        }
        // A dynamic body and a non-trigger collider make the enemy physically collide, and
        // JoueurScaphandre's 2D collision handler takes damage from the EnemyStrong1 tag.
        rb.bodyType = RigidbodyType2D.Dynamic;
        gameObject.tag = "EnemyStrong1";
        colliderPrincipal.isTrigger = false;
        animator.SetFloat("PosesSpeciales", .4f);
        while (!pasDeDanseFini)
        {
            yield return null;
        }
        animator.SetFloat("PosesSpeciales", .5f);
        StartCoroutine(SautFinal(destination2));
    }

    IEnumerator MarchePointAPointB()
    {
        // The target is the current position with z set to 0, so the jump lands in place on the z
        // = 0 plane.
        Vector3 destiSaut = new Vector3(transform.position.x, transform.position.y, 0f);
        StartCoroutine(Saut(destiSaut));

        while (!sautFini)
        {
            yield return null;
        }
        rb.bodyType = RigidbodyType2D.Dynamic;
        gameObject.tag = "EnemyStrong1";
        colliderPrincipal.isTrigger = false;
        animator.SetFloat("PosesSpeciales", .4f);
        while (!pasDeDanseFini)
        {
            yield return null;
        }
        animator.SetFloat("PosesSpeciales", 0f);
        // Walks to destination1 at speed 10. The loop only moves on once it is within 0.1 units,
        // and then the final jump starts.
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(10f, destination1, transform));
        while (!ProjectDreamGeneral.DistanceCinematique(transform, destination1, .1f))
        {
            yield return null;
        }
        StartCoroutine(SautFinal(destination2));
    }

    /// <summary>
    /// After an in-place jump and a first dance, walks back and forth between destination1 and
    /// destination2, dancing in pose 0.3 at each end. The loop condition is only checked at the
    /// start of each cycle, so a cycle that has begun finishes both legs. Unlike the other two
    /// routines, it leaves the Rigidbody2D body type as it is.
    /// </summary>
    IEnumerator MarcheAllerRetour()
    {
        Vector3 destiSaut = new Vector3(transform.position.x, transform.position.y, 0f);
        StartCoroutine(Saut(destiSaut));
        while(!sautFini)
        {
            yield return null;
        }
        gameObject.tag = "EnemyStrong1";
        colliderPrincipal.isTrigger = false;
        animator.SetFloat("PosesSpeciales", .4f);

        while (!pasDeDanseFini)
        {
            yield return null;
        }
        animator.SetFloat("PosesSpeciales", 0f);
        // The flag is reused for every later wait, so without this reset the next dance wait would
        // pass at once.
        pasDeDanseFini = false;

        while (!daveDanceFloor.NonossRestantSautent)
        {
            StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(5f, destination1, transform));

            while (!ProjectDreamGeneral.DistanceCinematique(transform, destination1, .1f))
            {
                yield return null;
            }
            animator.SetFloat("PosesSpeciales", .3f);
            while(!pasDeDanseFini)
            {
                yield return null;
            }
            animator.SetFloat("PosesSpeciales", 0f);
            pasDeDanseFini = false;

            StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(5f, destination2, transform));

            while (!ProjectDreamGeneral.DistanceCinematique(transform, destination2, .1f))
            {
                yield return null;
            }
            animator.SetFloat("PosesSpeciales", .3f);
            while (!pasDeDanseFini)
            {
                yield return null;
            }
            animator.SetFloat("PosesSpeciales", 0f);
            pasDeDanseFini = false;
        }
    }

    /// <summary>
    /// Faces the target, plays the jump sound unless muted, and starts a curved move. Once within
    /// 0.1 units it returns to pose 0 and waits 0.1 s before raising sautFini. Nothing here clears
    /// sautFini, so after the first jump any later wait on it passes immediately.
    /// </summary>
    IEnumerator Saut(Vector3 desti)
    {
        animator.SetFloat("PosesSpeciales", .5f);
        ProjectDreamGeneral.RegardSpriteCinematique(transform.position, desti, animator);
        if (!silencieux)
            ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, saut);
        StartCoroutine(ProjectDreamGeneral.DeplacementCourbe3D(transform, vitesseSaut, deplacementDelta, transform.position, desti, 1.5f));

        while (!ProjectDreamGeneral.DistanceCinematique(transform, desti, .1f))
        {
            yield return null;
        }
        animator.SetFloat("PosesSpeciales", 0f);
        yield return new WaitForSeconds(.1f);
        sautFini = true;
    }

    /// <summary>
    /// The tag is cleared, the Rigidbody2D destroyed and the collider disabled before jumping. This
    /// way the jump is neither pushed by physics nor treated as an enemy hit on the way.
    /// </summary>
    IEnumerator SautFinal(Vector3 desti)
    {
        gameObject.tag = "Untagged";
        Destroy(rb);
        colliderPrincipal.enabled = false;
        animator.SetFloat("PosesSpeciales", .5f);
        ProjectDreamGeneral.RegardSpriteCinematique(transform.position, desti, animator);
        if (!silencieux)
            ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, saut);
        // Unlike Saut, this uses ProjectDreamGeneral.Saut with a value of 80 on the whole
        // GameObject.
        StartCoroutine(ProjectDreamGeneral.Saut(80f, desti, gameObject));

        while (!ProjectDreamGeneral.DistanceCinematique(transform, desti, .1f))
        {
            yield return null;
        }
        animator.SetFloat("PosesSpeciales", 0f);
        yield return new WaitForSeconds(.1f);
        // Hands the animator to the first DaveDanceFloorAnimation found. After one more frame the
        // component disables itself, which stops the FixedUpdate dispatch.
        StartCoroutine(FindObjectOfType<DaveDanceFloorAnimation>().AjoutAnimator(animator));
        yield return new WaitForSeconds(Time.deltaTime);
        enabled = false;
    }

    /// <summary>
    /// Public hook that ends the current dance wait. Only MarcheAllerRetour clears the flag again,
    /// so in the other routines a single call ends every later wait too.
    /// </summary>
    public void PasDeDanseFini()
    {
        pasDeDanseFini = true;
    }

    /// <summary>
    /// Setting typeComportement to anything but None lets the next FixedUpdate start the sequence,
    /// so the destinations must be set in the same call, as done here.
    /// </summary>
    public void Configuration(TypeComportement comportement, bool silence, Vector3 desti1, Vector3 desti2)
    {
        silencieux = silence;
        destination1 = desti1;
        destination2 = desti2;
        typeComportement = comportement;
    }

    public void Configuration(TypeComportement comportement, bool silence, Vector3 desti1, Vector3 desti2, Vector3 desti3)
    {
        silencieux = silence;
        destination1 = desti1;
        destination2 = desti2;
        destinationSPC = desti3;
        typeComportement = comportement;

        // Each call to this overload adds another NonossDanceurGrandFinal component.
        gameObject.AddComponent<NonossDanceurGrandFinal>();
    }

    /// <summary>
    /// Sound hook, muted when the Configuration call passed silence as true.
    /// </summary>
    public void JoueTournoie()
    {
        if (!silencieux)
            ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, tournoie);
    }

    public void JoueEffervescense()
    {
        if(!silencieux)
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, effervescense);
    }

    void Start()
    {
        colliderPrincipal = GetComponent<BoxCollider2D>();
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        daveDanceFloor = FindObjectOfType<DaveDanceFloor>();
    }

    void FixedUpdate()
    {
        // Any collider overlapping the rectangle between the two detection points counts as
        // ground.
        toucheSol = Physics2D.OverlapArea(detectionSol[0].position, detectionSol[1].position);

        if(typeComportement != TypeComportement.None) 
        {
            // enMouvement is set right after the switch, so each configured behaviour launches its
            // coroutine a single time.
            if (!enMouvement)
            {
                switch (typeComportement)
                {
                    case TypeComportement.TournoieSimplement:
                        StartCoroutine(TournoieSimplement()); break;

                    case TypeComportement.PointAVersPointB:
                        StartCoroutine(MarchePointAPointB()); break;

                    case TypeComportement.AllerRetour:
                        StartCoroutine(MarcheAllerRetour()); break;

                }
                enMouvement = true;
            }
        }
    }
}
