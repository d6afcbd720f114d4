using System.Collections;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Contrôleur d'Alex dans les scènes d'aventure : déplacement, saut, frappe, capacités apprises,
/// dégâts, chutes, mort et pause.
/// </summary>
public class PlayerBehavior : MonoBehaviour
{
    /*
    Script principal d'Alex. Il lit les entrées du joueur, tient ses données (PlayerDonnees) et
    son état, et confie la séquence de mort à PlayerMortGestion.
    */

    #region Etat
    public enum Etat
    {
        Normal,
        Mort
    }
    private Etat etat = Etat.Normal;
    #endregion

    #region Variables
    [SerializeField] private PlayerDonnees donnees = new PlayerDonnees();
    [SerializeField] private float vitesse = 7.5f;
    private float memoireVitesse;

    private bool blocage;
    // Numérotation du pavé numérique : 2 bas, 4 gauche, 6 droite, 8 haut
    private int direction = (int)Orientations.Devant;
    private bool saut, superSaut, superSautLance;
    private bool frappe, degat;
    private bool surPlateformeMobile;

    private Vector3 respawnLocal;
    private Tilemap tilemapFonction;
    #endregion

    #region Références
    [SerializeField] private GameObject menuPause;
    [SerializeField] private GameObject chargeSolTrigger;
    [SerializeField] private RuntimeAnimatorController[] animateurs;

    private Animator animator;
    private SpriteRenderer sprite;
    private PlayerBibliotheque bibliotheque;
    private PlayerMortGestion mortGestion;
    #endregion

    #region Accesseurs
    public Etat RetourneEtat { get { return etat; } set { etat = value; } }
    public PlayerDonnees Donnees { get { return donnees; } set { donnees = value; } }
    public PlayerBibliotheque Bibliotheque { get { return bibliotheque; } }
    public bool Blocage { get { return blocage; } set { blocage = value; } }
    public float Vitesse { get { return vitesse; } set { vitesse = value; } }
    public float MemoireVitesse { get { return memoireVitesse; } set { memoireVitesse = value; } }
    public int RetourneDirection { get { return direction; } set { direction = value; } }
    public bool RetourneSaut { get { return saut; } set { saut = value; } }
    public bool RetourneSuperSaut { get { return superSaut; } set { superSaut = value; } }
    /// <summary>
    /// Vrai du lancement d'un super saut jusqu'à l'atterrissage (RetourSol).
    /// </summary>
    public bool RetourneDesactivationColliderSuperSaut { get { return saut && superSautLance; } }
    public bool RetourneSurPlateformeMobile { get { return surPlateformeMobile; } set { surPlateformeMobile = value; } }
    public Vector3 RespawnLocal { get { return respawnLocal; } set { respawnLocal = value; } }
    public Tilemap TilemapFonction { get { return tilemapFonction; } set { tilemapFonction = value; } }

    public bool RetourneFrappe() { return frappe; }
    public bool RetourneDegat() { return degat; }

    /// <summary>
    /// La couche d'Alex est l'ordre d'affichage de son sprite : 1 au sol, 4 en hauteur.
    /// </summary>
    public int RetourneLayer() { return sprite.sortingOrder; }
    #endregion

    #region Fonctions
    /// <summary>
    /// Remplace le jeu d'animations d'Alex (SceneAlex : 0 par défaut, 1 poses spéciales).
    /// </summary>
    public void InterversionAnimator(int scene)
    {
        animator.runtimeAnimatorController = animateurs[scene];
    }

    /// <summary>
    /// Ramène la direction sur l'axe le plus proche des valeurs X et Y de l'Animator, après un
    /// déplacement de cinématique.
    /// </summary>
    public void CorrectionDirection()
    {
        float x = animator.GetFloat("X");
        float y = animator.GetFloat("Y");
        if (x * x > y * y) { direction = x > 0 ? (int)Orientations.Droite : (int)Orientations.Gauche; }
        else { direction = y > 0 ? (int)Orientations.Derriere : (int)Orientations.Devant; }
    }

    /// <summary>
    /// Appelé par SceneBase à l'entrée d'une scène, une fois la TilemapFonction donnée.
    /// </summary>
    public void ChangementScene()
    {
        respawnLocal = ProjectDreamGeneral.SceneActive.RetourneRespawnChute;
    }

    /// <summary>
    /// Après une mort : points de coeur au maximum et état normal.
    /// </summary>
    public void RetourVie()
    {
        donnees.PointsCoeur = donnees.PointsCoeurMax;
        etat = Etat.Normal;
    }

    private void Mouvement()
    {
        float horizontal = Input.GetAxis("Horizontal");
        float vertical = Input.GetAxis("Vertical");
        transform.Translate(horizontal * vitesse * Time.fixedDeltaTime, vertical * vitesse * Time.fixedDeltaTime, 0);

        if (horizontal != 0 || vertical != 0)
        {
            animator.SetFloat("X", horizontal);
            animator.SetFloat("Y", vertical);
            animator.SetBool("IsMove", true);
            // La direction ne change que sur un axe pur, une diagonale garde la dernière
            if (vertical == 0) { direction = horizontal > 0 ? (int)Orientations.Droite : (int)Orientations.Gauche; }
            else if (horizontal == 0) { direction = vertical > 0 ? (int)Orientations.Derriere : (int)Orientations.Devant; }
        }
        else
        {
            animator.SetBool("IsMove", false);
        }
    }
    #endregion

    #region Coroutines
    /// <summary>
    /// La zone de frappe (PlayerInteractions) reste active tant que frappe est vrai.
    /// </summary>
    IEnumerator Frappe()
    {
        frappe = true;
        animator.SetTrigger("Frappe");
        yield return new WaitForSeconds(0.25f);
        frappe = false;
    }

    IEnumerator ChargeSol()
    {
        animator.SetTrigger("ChargeSol");
        chargeSolTrigger.SetActive(true);
        yield return new WaitForSeconds(0.25f);
        chargeSolTrigger.SetActive(false);
    }

    /// <summary>
    /// Comme les autres contrôleurs : le son de dégât, puis une seconde sans nouveau dégât.
    /// </summary>
    IEnumerator PriseDegat(int perte)
    {
        bibliotheque.SonDivers(0);
        donnees.PointsCoeur -= perte;

        degat = true;
        animator.SetBool("Degat", degat);
        yield return new WaitForSeconds(1f);
        degat = false;
        animator.SetBool("Degat", degat);
    }

    /// <summary>
    /// Une chute ne coûte aucun point de coeur : Alex revient au point de respawn de la zone.
    /// </summary>
    IEnumerator Chute()
    {
        blocage = true;
        bibliotheque.SonChutes(0);
        bibliotheque.ParticulesChute(0);
        yield return new WaitForSeconds(0.5f);
        transform.position = respawnLocal;
        blocage = false;
    }
    #endregion

    #region Collisions
    /// <summary>
    /// Le chiffre du tag donne les points de coeur perdus (EnemyStrong1 à 4, Piege1 et 2).
    /// </summary>
    private void Touche(string tag)
    {
        int perte = 0;
        switch (tag)
        {
            case "EnemyStrong1": case "Piege1": perte = 1; break;
            case "EnemyStrong2": case "Piege2": perte = 2; break;
            case "EnemyStrong3": perte = 3; break;
            case "EnemyStrong4": perte = 4; break;
        }
        if (perte > 0 && !degat && etat == Etat.Normal)
        {
            StartCoroutine(PriseDegat(perte));
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Touche(collision.tag);
    }

    /// <summary>
    /// Un piège qui prend son tag une fois posé sur Alex (BouleDiscoTombante, HashelProjectile) blesse aussi.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        Touche(collision.tag);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Touche(collision.gameObject.tag);
    }
    #endregion

    #region Entrées (New Input System)
    private void OnSaut()
    {
        if (etat != Etat.Normal) { return; }

        if (!saut && !blocage)
        {
            // Vitesse est rendue par PlayerAnimation.RetourSol à l'atterrissage
            memoireVitesse = vitesse;
            saut = true;
            superSautLance = false;
            Physics2D.IgnoreLayerCollision(3, 6, true);
            animator.SetBool("Saut", true);
        }
        else if (saut && !superSautLance && donnees.SuperSautAppris)
        {
            superSautLance = true;
            animator.SetTrigger("SuperSaut");
        }
    }

    private void OnFrappe()
    {
        if (etat != Etat.Normal || frappe) { return; }

        // En l'air, la frappe devient la charge au sol une fois apprise
        if (saut)
        {
            if (donnees.ChargeSolApprise) { StartCoroutine(ChargeSol()); }
        }
        else if (!blocage)
        {
            StartCoroutine(Frappe());
        }
    }

    private void OnPause()
    {
        // Comme JoueurGameplay2D : au sol, hors chronomètre, et un seul menu à la fois
        if (!blocage && etat == Etat.Normal && !saut && ProjectDreamGeneral.ChronoRetourneActivation() == false && !GameObject.Find("MenuPause"))
        {
            Instantiate(menuPause);
        }
    }
    #endregion

    #region Awake - Update
    private void Awake()
    {
        // Nommé pour que GameObject.Find("Alex") le trouve après Instantiate
        gameObject.name = "Alex";

        // L'Animator et le sprite sont sous Alex
        animator = GetComponentInChildren<Animator>();
        sprite = animator.GetComponent<SpriteRenderer>();
        bibliotheque = GetComponent<PlayerBibliotheque>();
        mortGestion = GetComponent<PlayerMortGestion>();
    }

    private void Update()
    {
        // À 0 point de coeur, une vie de moins et la séquence de mort, une seule fois
        if (donnees.PointsCoeur <= 0 && etat == Etat.Normal)
        {
            etat = Etat.Mort;
            donnees.Vies -= 1;
            mortGestion.GestionMort();
        }
    }

    private void FixedUpdate()
    {
        if (!blocage && etat == Etat.Normal)
        {
            Mouvement();

            // Au sol, une tuile de la tilemap de fonction sous Alex le fait chuter ; un saut ou une plateforme
            // mobile passe au-dessus
            if (!saut && !surPlateformeMobile && tilemapFonction != null && tilemapFonction.HasTile(tilemapFonction.WorldToCell(transform.position)))
            {
                StartCoroutine(Chute());
            }
        }
    }
    #endregion
}
