/*
 * Base for moving platforms that follow the points of their own LineRenderer. Awake copies those
 * points into destination, hides the line and some child sprites, and raises the sorting order for
 * elevated platforms. FixedUpdate starts the Deplacement loop once, when seDeplace is true.
 * Subclass trigger handlers can call LiaisonAlex and DeliaisonAlex, which parent Alex to the
 * platform while he is on the matching layer so that he is carried along. Update turns off the
 * collider of the platform Alex is riding once he has no hearts left.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public abstract class ConstructeurPlateformesMobiles : MonoBehaviour
{
    [SerializeField]
    private bool seDeplace;
    [SerializeField]
    private bool enHauteur;
    /// <summary>
    /// Set when Deplacement starts and never cleared here, so the coroutine starts only once, and
    /// setting seDeplace to false later does not stop it.
    /// </summary>
    private bool deplacementActif;
    private int etape;
    [SerializeField]
    private float vitesse;
    [SerializeField]
    private float tempsAttente;
    /// <summary>
    /// The points are assigned straight to transform.position, so they are used as world positions
    /// whatever the line's space setting.
    /// </summary>
    private Vector3[] destination;
    private GameObject alex;
    private Collider2D colliderPlateforme;
    private SpriteRenderer sprite;
    private LineRenderer lineDeplacement;

    public abstract void OnTriggerEnter2D(Collider2D collision);
    public abstract void OnTriggerExit2D(Collider2D collision);

    #region Accesseurs
    public bool SeDeplace
    {
        get { return seDeplace; }
        set { seDeplace = value; }
    }

    public float Vitesse
    {
        get { return vitesse; }
        set { vitesse = value; }
    }

    public float TempsAttente
    {
        get { return tempsAttente; }
        set { tempsAttente = value; }
    }

    public Collider2D ColliderPlateforme
    {
        get { return colliderPlateforme; }
        set { colliderPlateforme = value; }
    }

    public SpriteRenderer Sprite
    {
        get { return sprite; }
        set { sprite = value; }
    }

    public GameObject Alex
    {
        get { return alex; }
        set { alex = value; }
    }
    #endregion

    public virtual IEnumerator Deplacement()
    {
        while (true)
        {
            // The platform waits tempsAttente at each point before leaving it, including before
            // its first move.
            yield return new WaitForSeconds(tempsAttente);
            Vector3 prochaineDestination = destination[etape];

            // Unity's Vector3 inequality is approximate, and MoveTowards lands exactly on the
            // target once the step covers the remaining distance, so the loop ends.
            while (gameObject.transform.position != prochaineDestination)
            {
                // The step is capped at vitesse * fixedDeltaTime. For example, vitesse 2 with
                // fixedDeltaTime 0.02 gives 0.04 per physics step, which is 2 units per second.
                float pas = Mathf.Clamp(vitesse, 0, vitesse * Time.fixedDeltaTime);
                gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, prochaineDestination, pas);
                yield return new WaitForFixedUpdate();
            }

            etape++;

            // Wraps back to point 0 after the last point, so the path loops; with two points the
            // platform shuttles back and forth.
            if (etape >= lineDeplacement.positionCount)
            {
                etape = 0;
            }
        }
    }

    public void LiaisonAlex(Collider2D collision)
    {
        if (collision.gameObject.name == "Alex" && !enHauteur && ProjectDreamGeneral.Alex().RetourneLayer() == 1)
        {
            // Making Alex a child of the platform makes him move with it.
            collision.transform.parent = this.transform;
            alex = collision.gameObject;
            ProjectDreamGeneral.Alex().RetourneSurPlateformeMobile = true;
        }

        if (collision.gameObject.name == "Alex" && enHauteur && ProjectDreamGeneral.Alex().RetourneLayer() == 4)
        {
            collision.transform.parent = this.transform;
            alex = collision.gameObject;
            ProjectDreamGeneral.Alex().RetourneSurPlateformeMobile = true;
        }
    }

    public void DeliaisonAlex(Collider2D collision)
    {
        if (collision.gameObject.name == "Alex" && !enHauteur && ProjectDreamGeneral.Alex().RetourneLayer() == 1)
        {
            collision.transform.parent = null;
            alex = null;
            // Once Alex is a root object again, DontDestroyOnLoad is reapplied so that he keeps
            // surviving scene loads after riding the platform.
            DontDestroyOnLoad(collision.gameObject);
            ProjectDreamGeneral.Alex().RetourneSurPlateformeMobile = false;
        }

        if (collision.gameObject.name == "Alex" && enHauteur && ProjectDreamGeneral.Alex().RetourneLayer() == 4)
        {
            collision.transform.parent = null;
            alex = null;
            DontDestroyOnLoad(collision.gameObject);
            ProjectDreamGeneral.Alex().RetourneSurPlateformeMobile = false;
        }
    }

    private void Awake()
    {
        SpriteRenderer[] couches = GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer s in couches)
        {
            // Child sprites on layers 3 and 8 are hidden at start.
            if (s.gameObject.layer == 3 || s.gameObject.layer == 8)
            {
                s.enabled = false;
            }
        }

        sprite = GetComponent<SpriteRenderer>();
        // Elevated platforms draw at sorting order 4.
        if(enHauteur) { sprite.sortingOrder = 4; }

        lineDeplacement = GetComponent<LineRenderer>();
        destination = new Vector3[lineDeplacement.positionCount];
        lineDeplacement.GetPositions(destination);
        lineDeplacement.enabled = false;

        colliderPlateforme = GetComponent<Collider2D>();
    }

    private void Update() // Si Alex manque de point de vie, la plateforme mobile cesse de bouger et d'être solide pour tomber.
    {
        // Only acts while Alex is attached to this platform, that is, while alex is not null.
        if (ProjectDreamGeneral.Alex().Donnees.PointsCoeur <= 0 && alex != null)
        {
            if (this.TryGetComponent(out Animator plateformeAnimator))
            {
                plateformeAnimator.StopPlayback();
                plateformeAnimator.enabled = false;
            }
            colliderPlateforme.enabled = false;
        }
    }

    private void FixedUpdate()
    {
        if (seDeplace && !deplacementActif)
        {
            deplacementActif = true;
            StartCoroutine(Deplacement());
        }
    }
}
