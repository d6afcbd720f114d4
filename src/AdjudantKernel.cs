/*
 * Drives a two-phase boss through coroutines that chain into one another. In phase 1 it burrows
 * and, while buried, moves toward the point opposite the player. It then resurfaces and stays
 * vulnerable until three grenades are thrown or it is struck. In phase 2 it flies between four
 * fixed points while firing missiles, then lands and stays vulnerable for about ten seconds. Each
 * coroutine ends by starting the next, and a hit coroutine ends the current wait early by pushing
 * that wait's counter past its threshold. The parent AdjudantKernelGeneral holds the shared phase,
 * the vulnerability flag and the hit counts that each step reads.
 */
using System.Collections;
using UnityEngine;

public class AdjudantKernel : MonoBehaviour
{
    /// <summary>
    /// True only during Phase1's three-second buried window; Update and FixedUpdate read it to
    /// chase the point opposite the player.
    /// </summary>
    bool enfouiPhase1;
    /// <summary>
    /// Set and cleared only through ActiveVol and DesactiveVol; TirMissile keeps firing only while
    /// it is true.
    /// </summary>
    bool vol;

    /// <summary>
    /// VulnerablePhase1 waits until this reaches 3, and PriseDegatPhase1 sets it to 11 to release
    /// that wait at once.
    /// </summary>
    int grenadesLancees;
    /// <summary>
    /// Number of flights per Phase2 cycle; it starts at 3 and each phase 2 hit adds one, so later
    /// cycles last longer.
    /// </summary>
    int deplacementsPhase2 = 3;
    /// <summary>
    /// Seconds elapsed in the phase 2 vulnerable window; 10 ends the window, and PriseDegatPhase2
    /// sets 11 to end it immediately.
    /// </summary>
    int vulnerabilitePhase2;
    int destinationPrecedente;
    int destinationAleatoire;

    Vector3 destination;
    /// <summary>
    /// Buried speeds in units per second, chosen by hits received: x=7 after 0 hits, y=8 after 1,
    /// z=9 after 2; z also sets the phase 2 flight speed.
    /// </summary>
    Vector3 vitessePhase1 = new Vector3(7f, 8f, 9f);
    Vector3[] destinationPhase2 = new Vector3[] { new Vector3(-8.5f, 44f, 0f), new Vector3(-8.5f, 57f, 0f), new Vector3(7.5f, 44f, 0f), new Vector3(7.5f, 57f, 0f) };

    [SerializeField] GameObject grenade;
    [SerializeField] GameObject missile;
    [SerializeField] GameObject effetTirMissile;
    [SerializeField] GameObject atterissageKernel;
    [SerializeField] GameObject effetFrappe;
    GameObject instanceFrappe;

    [SerializeField] Transform referenceInstanceGrenade;
    [SerializeField] Transform groupeSprite;
    [SerializeField] Transform tirMissilePosition;

    [SerializeField] AudioSource audioSourceSecondaire;
    [SerializeField] AudioClip[] effetsSonores;

    Collider2D colliderKernel;
    Animator animator;
    /// <summary>
    /// Clip lengths used as wait durations: index 0 for burying, 1 for resurfacing, 2 for taking
    /// off again.
    /// </summary>
    [SerializeField] AnimationClip[] reference;
    AdjudantKernelGeneral adjudantKernelGeneral;

    // Propriétés
    public Collider2D ColliderKernel { get { return colliderKernel; } }
    public AudioSource AudioSourceSecondaire { get { return audioSourceSecondaire; } }

    public IEnumerator Phase1()
    {
        float duree = 0f;

        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, effetsSonores[7]);

        // Waits the burying clip's length minus half a second, one frame at a time; a 2 s clip
        // gives about 1.5 s.
        while (duree <= reference[0].length - 0.5f)
        {
            duree += Time.deltaTime;

            yield return new WaitForSeconds(Time.deltaTime);
        }

        enfouiPhase1 = true;

        audioSourceSecondaire.Play();

        // The boss stays buried for 3 s, with the secondary audio playing the whole time.
        yield return new WaitForSeconds(3f);

        enfouiPhase1 = false;

        audioSourceSecondaire.Stop();

        animator.SetTrigger("Ressort");

        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, effetsSonores[7]);

        duree = 0f;

        while (duree <= reference[1].length - 0.5f)
        {
            duree += Time.deltaTime;

            yield return new WaitForSeconds(Time.deltaTime);
        }

        // Reset so that VulnerablePhase1 counts three new grenades.
        grenadesLancees = 0;

        // If the phase has changed in the meantime, the chain stops here.
        if (adjudantKernelGeneral.Phase == 1)
            StartCoroutine(VulnerablePhase1());
    }
    public IEnumerator Phase2()
    {
        // The collider stays off during flight, so the boss cannot be hit until it lands.
        colliderKernel.enabled = false;

        StartCoroutine(TirMissile());

        for (int i = 0; i < deplacementsPhase2; i++)
        {
            yield return new WaitForSeconds(Time.deltaTime);

            destinationAleatoire = Random.Range(0, 4);

            // Rerolls until the point differs from the last one, yielding a frame per try, so two
            // flights in a row never target the same point.
            while (destinationAleatoire == destinationPrecedente)
            {
                destinationAleatoire = Random.Range(0, 4); yield return null;
            }

            destinationPrecedente = destinationAleatoire;

            destination = destinationPhase2[destinationAleatoire];

            yield return new WaitForSeconds(Time.deltaTime);

            // Movement runs in a separate coroutine; the next line only polls until the boss is
            // within 0.1 units of the target.
            StartCoroutine(ProjectDreamGeneral.DeplacementDestination(vitessePhase1.z, destination, transform));

            while (!ProjectDreamGeneral.Distance(transform, destination, 0.1f)) yield return null;

            yield return new WaitForSeconds(Time.deltaTime);
        }

        yield return new WaitForSeconds(.5f);

        // After this trigger, the code waits until groupeSprite reaches the last flight point
        // before the collider is turned back on.
        animator.SetTrigger("Redescend");

        while (!ProjectDreamGeneral.Distance(groupeSprite, destinationPhase2[destinationAleatoire], 0.1f)) yield return null;

        colliderKernel.enabled = true;

        StartCoroutine(VulnerablePhase2());
    }
    IEnumerator VulnerablePhase1()
    {
        // OnTriggerEnter2D accepts hits only while Vulnerable is true.
        adjudantKernelGeneral.Vulnerable = true;

        while (grenadesLancees < 3) yield return null;

        // False here means PriseDegatPhase1 has already taken over and restarts Phase1 itself, so
        // skipping this branch keeps a second chain from starting.
        if (adjudantKernelGeneral.Vulnerable)
        {
            adjudantKernelGeneral.Vulnerable = false;

            animator.SetTrigger("Renfouis");

            float duree = 0f;

            while (duree <= reference[0].length - 0.5f)
            {
                duree += Time.deltaTime;

                yield return new WaitForSeconds(Time.deltaTime);
            }

            StartCoroutine(Phase1());
        }
    }
    IEnumerator VulnerablePhase2()
    {
        vulnerabilitePhase2 = 0;
        // Adds one to the window counter each second, which gives roughly ten seconds of
        // vulnerability.
        StartCoroutine(DesactiveVulnerabilitePhase2());
        adjudantKernelGeneral.Vulnerable = true;

        while (vulnerabilitePhase2 < 10) yield return null;

        // Skipped when a hit has already taken over, or when all needed hits are in, so the boss
        // stays grounded for the finishing blow.
        if (adjudantKernelGeneral.Vulnerable && adjudantKernelGeneral.CoupsRecus < adjudantKernelGeneral.CoupsNecessaires)
        {
            adjudantKernelGeneral.Vulnerable = false;

            animator.SetTrigger("ReprendVol");

            float duree = 0f;

            while (duree <= reference[2].length - 0.5f)
            {
                duree += Time.deltaTime;

                yield return new WaitForSeconds(Time.deltaTime);
            }

            StartCoroutine(Phase2());
        }
    }
    IEnumerator DesactiveVulnerabilitePhase2()
    {
        while (vulnerabilitePhase2 < 10)
        {
            yield return new WaitForSeconds(1f);

            vulnerabilitePhase2++;
        }
    }
    IEnumerator PriseDegatPhase1()
    {
        // Storing the spawned effect in instanceFrappe blocks further hits in OnTriggerEnter2D
        // until that object is destroyed.
        instanceFrappe = Instantiate(effetFrappe, transform.position, Quaternion.identity);

        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, effetsSonores[0]);

        yield return new WaitForSeconds(.2f);

        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, effetsSonores[6]);

        animator.SetBool("Blesse", true);

        adjudantKernelGeneral.Vulnerable = false;

        // 11 is past the 3 that VulnerablePhase1 waits for, so that coroutine resumes, sees
        // Vulnerable is false and ends.
        grenadesLancees = 11;

        adjudantKernelGeneral.CoupsRecus++;

        yield return new WaitForSeconds(1f);

        animator.SetBool("Blesse", false);

        float duree = 0f;

        while (duree <= reference[0].length - 0.5f)
        {
            duree += Time.deltaTime;

            yield return new WaitForSeconds(Time.deltaTime);
        }

        StartCoroutine(Phase1());
    }
    IEnumerator PriseDegatPhase2()
    {
        instanceFrappe = Instantiate(effetFrappe, transform.position, Quaternion.identity);

        // Each hit adds one flight to the next Phase2 cycle.
        deplacementsPhase2++;

        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, effetsSonores[0]);

        yield return new WaitForSeconds(.2f);

        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, effetsSonores[6]);

        animator.SetBool("Blesse", true);

        adjudantKernelGeneral.Vulnerable = false;

        vulnerabilitePhase2 = 11;

        adjudantKernelGeneral.CoupsRecus++;

        yield return new WaitForSeconds(1f);

        animator.SetBool("Blesse", false);

        yield return null;

        animator.SetTrigger("ReprendVol");

        float duree = 0f;

        while (duree <= reference[2].length - 0.5f)
        {
            duree += Time.deltaTime;

            yield return new WaitForSeconds(Time.deltaTime);
        }

        // In phase 3 no new flight cycle starts.
        if (adjudantKernelGeneral.Phase != 3) StartCoroutine(Phase2());
    }
    IEnumerator TirMissile()
    {
        yield return new WaitForSeconds(1f);

        while (vol)
        {
            // The delay between shots shrinks as hits rise, from 2 s at 3 hits to 1 s at 6; for
            // any other count no delay is added and only the 0.1 s gap below paces the loop.
            switch (adjudantKernelGeneral.CoupsRecus)
            {
                case 3:
                    yield return new WaitForSeconds(2f);
                    break;
                case 4:
                    yield return new WaitForSeconds(1.75f);
                    break;
                case 5:
                    yield return new WaitForSeconds(1.5f);
                    break;
                case 6:
                    yield return new WaitForSeconds(1f);
                    break;
            }

            // Checked again because vol may have been cleared during the delay.
            if (vol)
            {
                Instantiate(effetTirMissile, tirMissilePosition.position, Quaternion.identity);

                yield return new WaitForSeconds(.1f);

                Instantiate(missile, tirMissilePosition.position, Quaternion.identity);
            }

        }
    }
    IEnumerator HeliceSortie()
    {
        yield return new WaitForSeconds(0.5f);

        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, effetsSonores[2]);

        yield return new WaitForSeconds(1.5f);
    }

    // Méthodes animations
    public void InstanceGrenade()
    {
        Instantiate(grenade, referenceInstanceGrenade.position, Quaternion.identity);
    }
    public void GrenadesLanceesIncrementation()
    {
        // The only place grenadesLancees increases, so VulnerablePhase1 moves on only through
        // calls to this method or through a hit.
        grenadesLancees++;
    }
    public void AterrissageKernel()
    {
        Instantiate(atterissageKernel, referenceInstanceGrenade.position, Quaternion.identity);
    }
    public void ActiveHelice()
    {
        audioSourceSecondaire.clip = effetsSonores[3];

        audioSourceSecondaire.Play();

        animator.SetBool("HeliceTourne", true);
    }
    public void DesactiveHelice()
    {
        audioSourceSecondaire.Stop();

        animator.SetBool("HeliceTourne", false);
    }
    public void ActiveVol()
    {
        vol = true;
    }
    public void DesactiveVol()
    {
        vol = false;
    }
    public void HeliceSort()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, effetsSonores[1]);
    }
    public void AppelHelice()
    {
        StartCoroutine(HeliceSortie());
    }
    public void HeliceVaincu()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, effetsSonores[5]);
    }
    public void CriFinal()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, effetsSonores[0]);
    }
    public void LanceRoquetteExplose()
    {
        // Moves the missile spawn point; TirMissile shots fired after this also start from the new
        // local position.
        tirMissilePosition.localPosition = new Vector3(-1.5f, 4f, 0f);

        Instantiate(effetTirMissile, tirMissilePosition.position, Quaternion.identity);
    }

    private void Awake()
    {
        animator = GetComponent<Animator>();
        colliderKernel = GetComponent<Collider2D>();

        adjudantKernelGeneral = GetComponentInParent<AdjudantKernelGeneral>();
    }
    private void Update()
    {
        {
            // Disabling the component triggers OnDisable, which freezes the animator and stops
            // every coroutine of this boss.
            if (ProjectDreamGeneral.Alex().RetourneEtat != PlayerBehavior.Etat.Normal)
                enabled = false;
        }

        if (adjudantKernelGeneral.Phase == 1)
        {
            if (enfouiPhase1)
            {
                // Recomputed every frame while buried so the target stays opposite the player;
                // FixedUpdate moves the boss toward it.
                destination = ProjectDreamGeneral.CalculPositionOpposee(transform.position, ProjectDreamGeneral.TransformAlex().position);
            }
        }
    }
    private void OnDisable()
    {
        animator.enabled = false;

        StopAllCoroutines();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "PlayerBlow" || collision.gameObject.name == "ChargeSolTrigger")
        {
            // A null instanceFrappe means no strike effect is alive, so one blow cannot register
            // twice.
            if (adjudantKernelGeneral.Vulnerable && instanceFrappe == null)
            {
                switch (adjudantKernelGeneral.Phase)
                {
                    case 1:
                        StartCoroutine(PriseDegatPhase1());
                        break;
                    case 2:
                        // In phase 2 a blow counts only when the player's layer is 4.
                        if (ProjectDreamGeneral.Alex().RetourneLayer() == 4)
                        {
                            // Once hits equal the required count, the next blow ends the fight
                            // instead of dealing damage.
                            if (adjudantKernelGeneral.CoupsRecus == adjudantKernelGeneral.CoupsNecessaires)
                            {
                                StartCoroutine(adjudantKernelGeneral.FinCombat());
                            }

                            else StartCoroutine(PriseDegatPhase2());
                        }
                        break;
                }
            }
        }
    }
    private void FixedUpdate()
    {
        if (enfouiPhase1)
        {
            // Speed depends on hits received; with 3 or more hits no case matches and the boss
            // does not move.
            if (adjudantKernelGeneral.Phase == 1)
                switch (adjudantKernelGeneral.CoupsRecus)
                {
                    case 0:
                        transform.position = Vector3.MoveTowards(transform.position, destination, vitessePhase1.x * Time.fixedDeltaTime);
                        break;
                    case 1:
                        transform.position = Vector3.MoveTowards(transform.position, destination, vitessePhase1.y * Time.fixedDeltaTime);
                        break;
                    case 2:
                        transform.position = Vector3.MoveTowards(transform.position, destination, vitessePhase1.z * Time.fixedDeltaTime);
                        break;
                }
        }
    }
}
