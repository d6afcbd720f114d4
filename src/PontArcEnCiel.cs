/*
 * A rainbow bridge platform built on ConstructeurPlateformesMobiles. It stays hidden at zero
 * width, with its platform collider off, until ActivePont shows it. Trigger entries and exits are
 * passed to the inherited LiaisonAlex and DeliaisonAlex.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class PontArcEnCiel : ConstructeurPlateformesMobiles
{
    [SerializeField]
    private bool pontActif;
    [SerializeField]
    private float tailleX;
    [SerializeField]
    private Transform centrageCamera;

    private Transform transformApparence;
    private MeshRenderer apparence;

    /// <summary>
    /// Disabled by ActivePont; nothing here enables them again.
    /// </summary>
    [SerializeField]
    private Collider2D[] bordsSiInactif;    

    /// <summary>
    /// Target value for the shader's _Alpha property; the bridge cutscene reads it through Alpha.
    /// </summary>
    float alpha = 0.85f;

    /// <summary>
    /// Sets the final state of an open bridge: full alpha, edge colliders off, width set to tailleX
    /// and platform collider on. It needs apparence, which Start sets, and calling it twice gives
    /// the same state.
    /// </summary>
    public void ActivePont()
    {
        apparence.material.SetFloat("_Alpha", alpha);
        pontActif = true;
        for (int i = 0; i < bordsSiInactif.Length; i++)
        {
            bordsSiInactif[i].enabled = false;
        }
        transformApparence.localScale = new Vector3(tailleX, transformApparence.localScale.y, 0);
        ColliderPlateforme.enabled = true;
    }

    public float TailleX { get { return tailleX; }  }
    public float Alpha { get { return alpha; }  }
    public Transform TransformApparence { get { return apparence.transform; } }
    public Transform CentrageCamera { get { return centrageCamera; } }
    public MeshRenderer Apparence { get { return apparence; } }
    /// <summary>
    /// Takes the first child MeshRenderer, including inactive ones. An inactive bridge gets an x
    /// scale of 0, so the cutscene's growth starts from zero.
    /// </summary>
    void Start()
    {
        apparence = GetComponentInChildren<MeshRenderer>(true);
        transformApparence = apparence.transform;
        if (pontActif == true)
        {
            ActivePont();
        }
        else
        {
            transformApparence.localScale = new Vector3(0, apparence.transform.localScale.y, 0);
            ColliderPlateforme.enabled = false;
        }

    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        LiaisonAlex(collision);
    }

    public override void OnTriggerExit2D(Collider2D collision)
    {
        DeliaisonAlex(collision);
    }
}
