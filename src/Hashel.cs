using System.Collections;
using UnityEngine;

/// <summary>
/// Teleporting mini-boss. After each hit it jumps between fixed spots and throws potions, and it
/// needs coupsNecessaires hits to be defeated.
/// </summary>
public class Hashel : ConstructeurEnnemi
{
    [SerializeField] int coupsNecessaires = 6;
    [SerializeField] int nombreDeplacements = 1;
    int destinationAleatoire;
    int destinationPrecedente;
    int coupsRecus;
    int potionsLancees;
    float memoireVitesse;
    bool action;
    bool estFrappe;
    bool clamp;
    bool clampFrappe;

    [SerializeField] Transform placementPotion;
    [SerializeField] GameObject potion;
    GameObject potionInstanciee;
    [SerializeField] ParticleSystem particulesDisparition;
    [SerializeField] ParticleSystem particulesApparition;

    /// <summary>
    /// Spots used for teleporting; the indices 0 to 3 come from Random.Range(0, 4), so the array
    /// must keep exactly four entries.
    /// </summary>
    Vector3[] positionAlea = new Vector3[]
    {
        new Vector3 (-32f, 56.5f, 0f),
        new Vector3 (-22f, 56.5f, 0f),
        new Vector3 (-32f, 51f, 0f),
        new Vector3 (-22f, 51f, 0f)
    };

    string tagSiFrappe = "Untagged";
    string tagParDefaut;

    [SerializeField] AudioClip frappe;
    [SerializeField] AudioClip effetParticules;

    HashelProjectile potionScript;

    //Propriétés.
    public int CoupsRecus
    {
        get => coupsRecus;
    }
    public int CoupsNecessaires
    {
        get => coupsNecessaires;
    }

    //Méthodes publiques.
    public override IEnumerator EstVaincu()
    {
        yield return null;
    }
    IEnumerator EstFrappe()
    {
        if (!clampFrappe)
        {
            //Enclenche l'effet de frappe.
            EffetFrappe();

            // Set after the hit effect so the same hit is not counted twice.
            clampFrappe = true;

            //Joue l'effet sonore.
            ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, frappe);
            //Enclenche l'animation correspondante.
            Animator.SetBool("Blesse", true);
            //Augmente la vitesse de déplacement au prochain tour.
            Velocite *= 3;
            //Compte le nombre de coup reçu par Hàshel.
            coupsRecus++;
            //Attend que l'animation soit terminée.
            yield return new WaitForSeconds(0.5f);
            //Si Hàshel n'a pas reçu assez de coups, il relance une potion.
            if (coupsRecus < coupsNecessaires)
            {
                StartCoroutine(LancePotion());
            }
            //Sinon la défaite d'Hàshel est enclenché.
            else
            {
                Vaincu = true;
                //Hàshel s'immobilise.
                Destination = transform.position;
                Animator.SetBool("IsMove", false);
            }
            Animator.SetBool("Blesse", false);
        }
    }
    IEnumerator LancePotion()
    {
        //Le nombre de potion dépend du nombre de coup reçu par Hàshel.
        potionsLancees = 0;
        //Empêche le joueur d'attaquer Hàshel.
        action = true;
        //Disparition & apparition d'Hàshel, pas de possibilité de même destination en deux affilié.
        for (int i = 0; i < nombreDeplacements + coupsRecus; i++)
        {
            destinationAleatoire = Random.Range(0, 4);    
            // Draws again until the spot differs from the last one; with four spots this ends
            // quickly.
            while(destinationAleatoire == destinationPrecedente)
            {
                destinationAleatoire = Random.Range(0, 4);
                yield return null;
            }
            destinationPrecedente = destinationAleatoire;
            //Enclenchement du déplacement.
            Animator.SetTrigger("Disparait");
            yield return new WaitForSeconds(1f);
            Animator.SetTrigger("Apparait");
            //Changement de position.
            transform.position = positionAlea[destinationAleatoire];
            yield return new WaitForSeconds(1f);
        }
        yield return new WaitForSeconds(Time.deltaTime);
        //S'arrête pour attendre le nombre de potion correspondant.
        Animator.SetFloat("PosesSpeciales", 0.1f);
        // potionsLancees is increased by an animation event, so this wait depends on the throw
        // animation playing once per potion.
        while (potionsLancees < nombreDeplacements + coupsRecus)
        {
            yield return null;
        }
        //Retour au comportement normal.
        Destination = ProjectDreamGeneral.TransformAlex().position;
        //Animation correspondante.
        Animator.SetFloat("PosesSpeciales", 0);
        // Puts back the tag that was cleared when the boss was hit, making it hittable again.
        gameObject.tag = tagParDefaut;
        Velocite = memoireVitesse;
        clampFrappe = false;
        estFrappe = false;
        action = false;
    }
    public override void Deplacement()
    {
        if (!clamp)
        {
            if (ProjectDreamGeneral.Alex().RetourneEtat == PlayerBehavior.Etat.Normal)
            {
                //Ne se déplace pas pendant une action.
                if (!action)
                {
                    //L'effectue s'il n'est pas arrivé à sa destination.
                    if (transform.position != Destination)
                    {
                        Animator.SetBool("IsMove", true);
                        transform.position = Vector3.MoveTowards(transform.position, Destination, Velocite * Time.fixedDeltaTime);
                    }
                    //Arrête le déplacement.
                    else
                    {
                        Animator.SetBool("IsMove", false);
                    }
                }
                else
                {
                    Animator.SetBool("IsMove", false);
                }
            }
            else
            {
                Animator.SetBool("IsMove", false);
            }
        }
        else
        {
            Animator.SetBool("IsMove", false);
        }
    }

    //Actions liées aux Animations.
    public void InstancePotion()
    {
        potionInstanciee = Instantiate(potion, placementPotion.position, Quaternion.identity);
        potionInstanciee.transform.parent = placementPotion;
        potionScript = potionInstanciee.GetComponent<HashelProjectile>();
    }
    public void ActivePotionLancement()
    {
        // Both references are cleared after the throw so the next animation event creates a fresh
        // potion.
        potionScript.ActiveDeplacement();
        potionScript = null;
        potionInstanciee = null;
    }
    public void IncrementeNombrePotion()
    {
        potionsLancees++;
    }
    public void ParticulesDisparition()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, effetParticules);
        particulesDisparition.Play();
    }
    public void PartiticulesApparition()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, effetParticules);
        particulesApparition.Play();
    }

    //Fonctions Unity.
    public override void Start()
    {
        tagParDefaut = gameObject.tag;
        memoireVitesse = Velocite;

        //Récolte du composant.
        Animator = GetComponent<Animator>();
        ColliderPrincipal = GetComponent<BoxCollider2D>();
        Sprite = GetComponent<SpriteRenderer>();

    }
    public override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "PlayerBlow" || collision.gameObject.name == "ChargeSolTrigger")
        {
            if (!estFrappe)
            {
                if (InstanceFrappe == null)
                {
                    //Hàshel est temporairement devenu un boss fort.
                    estFrappe = true;
                    // Removing the tag lets the player move through Hàshel or not be targeted by
                    // it while the hit sequence runs.
                    gameObject.tag = tagSiFrappe;
                    StartCoroutine(EstFrappe());
                }
            }
        }
    }
    public override void Update()
    {
        //Hàshel n'est pas vaincu et n'est pas en train d'effectué un déplacement.
        if (!Vaincu)
        {
            if (!action)
            {
                ProjectDreamGeneral.RegardSprite(transform.position, Destination, Animator);
                //S'il n'est pas frappé.
                if (!estFrappe)
                {
                    //Le mode poursuite d'un ennemi faible.
                    Destination = ProjectDreamGeneral.TransformAlex().position;
                }
                //S'il est frappé.
                else
                {
                    //Le mode poursuite d'un ennemi fort.
                    Destination = ProjectDreamGeneral.CalculPositionOpposee(transform.position, ProjectDreamGeneral.TransformAlex().position);
                }
            }
        }
        if (ProjectDreamGeneral.Alex().RetourneEtat != PlayerBehavior.Etat.Normal)
        {
            enabled = false;
        }
    }
}
