using UnityEngine;
using UnityEngine.Tilemaps;
using System.Collections;

/// <summary>
/// Base enemy: chases Alex while he is within tolerenceDetection and in the Normal state, otherwise returns to
/// PositionParDefaut; subclasses do the movement in Deplacement, called every physics step.
/// </summary>
public abstract class ConstructeurEnnemi : MonoBehaviour
{
    [SerializeField]
    private bool vaincu;
    private bool vaincuLance;
    private bool poursuite;
    [SerializeField]
    private float velocite;
    [SerializeField]
    private float tolerenceDetection = 10f;
    private Vector3 positionParDefaut;
    private Vector3 destination;
    [SerializeField]
    private GameObject effetFrappe;
    private GameObject instanceFrappe;
    private BoxCollider2D colliderPrincipal;
    private SpriteRenderer sprite;
    private Animator animator;

    public abstract IEnumerator EstVaincu();
    public abstract void Deplacement();
    public abstract void OnTriggerEnter2D(Collider2D collision);

    #region Accesseurs
    public bool Vaincu
    {
        get { return vaincu; }
        set { vaincu = value; }
    }

    public bool Poursuite
    {
        get { return poursuite; }
        set { poursuite = value; }
    }

    public float Velocite
    {
        get { return velocite; }
        set { velocite = value; }
    }

    public float TolerenceDetection
    {
        get { return tolerenceDetection; }
        set { tolerenceDetection = value; }
    }

    public Vector3 PositionParDefaut
    {
        get { return positionParDefaut; }
        set { positionParDefaut = value; }
    }

    public Vector3 Destination
    {
        get { return destination; }
        set { destination = value; }
    }

    public GameObject InstanceFrappe
    {
        get { return instanceFrappe; }
    }

    public BoxCollider2D ColliderPrincipal 
    { 
        get { return colliderPrincipal; }
        set { colliderPrincipal = value; }
    }

    public SpriteRenderer Sprite
    {
        get { return sprite; }
        set { sprite = value; }
    }

    public Animator Animator 
    {
        get { return animator; }
        set { animator = value; }
    }
    #endregion

    public void EffetFrappe()
    {
        instanceFrappe = Instantiate(effetFrappe, transform.position, Quaternion.identity);
    }

    private void Awake()
    {
        colliderPrincipal = GetComponent<BoxCollider2D>();
    }

    public virtual void Start()
    {
        animator = GetComponent<Animator>();
        colliderPrincipal = GetComponent<BoxCollider2D>();
        sprite = GetComponent<SpriteRenderer>();
    }

    public virtual void Update()
    {
        if(!vaincu)
        {
            // Re-evaluated each frame, so leaving the detection range ends the chase at once.
            if(ProjectDreamGeneral.Distance(transform, ProjectDreamGeneral.TransformAlex(), tolerenceDetection))
            {
                poursuite = true;
            }
            else
            {
                poursuite = false;
            }

            ProjectDreamGeneral.RegardSprite(transform.position, destination, animator);

            // Alex is only chased while his state is Normal; in any other state the enemy heads
            // home.
            if(poursuite && ProjectDreamGeneral.Alex().RetourneEtat == PlayerBehavior.Etat.Normal)
            {
                destination = ProjectDreamGeneral.TransformAlex().position;
            }
            else
            {
                destination = positionParDefaut;
            }
        }
        else if (!vaincuLance)
        {
            // Freezes the destination on the enemy itself and starts EstVaincu once.
            vaincuLance = true;
            destination = transform.position;
            StartCoroutine(EstVaincu());
        }

        // Once Alex leaves the Normal state the script disables itself and stays off until
        // something re-enables it; FixedUpdate stops with it.
        if(ProjectDreamGeneral.Alex().RetourneEtat != PlayerBehavior.Etat.Normal)
        {
            this.enabled = false;
        }
    }

    private void FixedUpdate()
    {
        Deplacement();
    }

    void OnDisable()
    {
        // Clearing the tag on disable means tag-based lookups stop finding this enemy.
        this.gameObject.tag = "Untagged";
    }
}
