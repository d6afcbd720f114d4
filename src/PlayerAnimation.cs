/*
 * Parameterless hooks on a sprite object that change shared player state through
 * ProjectDreamGeneral.Alex() and local rendering settings. Blocage sets both Blocage and
 * RetourneSaut. Deblocage clears only Blocage, while RetourSol clears RetourneSaut. RetourSol also
 * ends a jump: it restores Vitesse from MemoireVitesse, resets the "Saut" animator flag and turns
 * collisions between layers 3 and 6 back on. The other pairs switch the shadow object, sprite
 * masking and RetourneSuperSaut on and off.
 */
using UnityEngine;

public class PlayerAnimation : MonoBehaviour
{
    [SerializeField]
    private bool volBallon;
    [SerializeField]
    private bool saut;
    [SerializeField]
    private GameObject alexOmbre;
    private SpriteRenderer alexSprite;
    public bool VolBallon { get { return volBallon; } }
    public bool Saut { get { return saut; } }
    void Blocage()
    {
        ProjectDreamGeneral.Alex().Blocage = true;
        ProjectDreamGeneral.Alex().RetourneSaut = true;
    }
    void Deblocage()
    {
        ProjectDreamGeneral.Alex().Blocage = false;
    }
    /// <summary>
    /// volBallon is only ever cleared here; the VolBallon property exposes it read-only.
    /// </summary>
    void VolBallonDesactive()
    {
        volBallon = false;
    }
    void DesactiveOmbre()
    {
        alexOmbre.SetActive(false);
    }
    void ReactiveOmbre()
    {
        alexOmbre.SetActive(true);
    }
    void MasqueActive()
    {
        // With VisibleOutsideMask the sprite is hidden wherever a sprite mask covers it.
        alexSprite.maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;

    }
    void MasqueDesative()
    {
        alexSprite.maskInteraction = SpriteMaskInteraction.None;
    }
    void RetourSol()
    {
        ProjectDreamGeneral.Alex().Vitesse = ProjectDreamGeneral.Alex().MemoireVitesse;
        ProjectDreamGeneral.Alex().RetourneSaut = false;
        ProjectDreamGeneral.AnimatorAlex().SetBool("Saut", false);
        // The false argument turns collision between the two layers back on instead of ignoring
        // it.
        Physics2D.IgnoreLayerCollision(3, 6,false);
    }
    void SautEtoileActive()
    {
        ProjectDreamGeneral.Alex().RetourneSuperSaut = true;

    }
    void SautEtoileDesative()
    {
        ProjectDreamGeneral.Alex().RetourneSuperSaut = false;
    }
    private void Awake()
    {
        alexSprite = GetComponent<SpriteRenderer>();
    }
}
