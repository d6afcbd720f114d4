/*
 * Keeps Alex's invisible hitboxes pointing the way he faces. Each frame, Update first sets the
 * four attack objects, which are active only while RetourneFrappe is true, then the four
 * interaction objects, which stay on whatever Alex is doing. Both use the same mapping: Derriere
 * selects the Haut object, Devant the Bas object, and Gauche and Droite their namesakes.
 */
using UnityEngine;

public class PlayerInteractions : MonoBehaviour
{
    /*
    Script contrôlant la position des hitbox pour les actions d'Alex. Ces actions sont invisibles
    et son placée selon la direction d'Alex. Les objets détectant ses hitbox qui la touche
    devrait réagir dépendant de Alex.
    */

    #region Structure hitbox
    [SerializeField] private GameObject frappeGauche;
    [SerializeField] private GameObject frappeDroite;
    [SerializeField] private GameObject frappeHaut;
    [SerializeField] private GameObject frappeBas;

    [SerializeField] private GameObject interactionGauche;
    [SerializeField] private GameObject interactionDroite;
    [SerializeField] private GameObject interactionHaut;
    [SerializeField] private GameObject interactionBas;
    #endregion

    #region Gestions hitbox
    /// <summary>
    /// At most one attack object is active after each call; when Alex is not attacking or the
    /// direction matches no Orientations case, all four are turned off.
    /// </summary>
    private void ZoneFrappe()
    {
        // Checked every frame, so the attack object switches off on the first frame this returns
        // false.
        if (ProjectDreamGeneral.Alex().RetourneFrappe())
        {
            switch (ProjectDreamGeneral.Alex().RetourneDirection)
            {
                case (int)Orientations.Derriere:
                    frappeHaut.SetActive(true);
                    frappeBas.SetActive(false);
                    frappeGauche.SetActive(false);
                    frappeDroite.SetActive(false);
                    break;
                case (int)Orientations.Devant:
                    frappeHaut.SetActive(false);
                    frappeBas.SetActive(true);
                    frappeGauche.SetActive(false);
                    frappeDroite.SetActive(false);
                    break;
                case (int)Orientations.Gauche:
                    frappeHaut.SetActive(false);
                    frappeBas.SetActive(false);
                    frappeGauche.SetActive(true);
                    frappeDroite.SetActive(false);
                    break;
                case (int)Orientations.Droite:
                    frappeHaut.SetActive(false);
                    frappeBas.SetActive(false);
                    frappeGauche.SetActive(false);
                    frappeDroite.SetActive(true);
                    break;
                default:
                    frappeHaut.SetActive(false);
                    frappeBas.SetActive(false);
                    frappeGauche.SetActive(false);
                    frappeDroite.SetActive(false);
                    break;
            }
        }
        else
        {
            frappeHaut.SetActive(false);
            frappeBas.SetActive(false);
            frappeGauche.SetActive(false);
            frappeDroite.SetActive(false);
        }
    }

    /// <summary>
    /// Exactly one interaction object is active after each call.
    /// </summary>
    private void Mouvement()
    {
        switch (ProjectDreamGeneral.Alex().RetourneDirection)
        {
            case (int)Orientations.Derriere:
                interactionGauche.SetActive(false);
                interactionDroite.SetActive(false);
                interactionHaut.SetActive(true);
                interactionBas.SetActive(false);
                break;
            case (int)Orientations.Devant:
                interactionGauche.SetActive(false);
                interactionDroite.SetActive(false);
                interactionHaut.SetActive(false);
                interactionBas.SetActive(true);
                break;
            case (int)Orientations.Gauche:
                interactionGauche.SetActive(true);
                interactionDroite.SetActive(false);
                interactionHaut.SetActive(false);
                interactionBas.SetActive(false);
                break;
            case (int)Orientations.Droite:
                interactionGauche.SetActive(false);
                interactionDroite.SetActive(true);
                interactionHaut.SetActive(false);
                interactionBas.SetActive(false);
                break;
            // Unlike ZoneFrappe, an unknown direction falls back to the Bas object, so an
            // interaction zone is always present.
            default:
                interactionGauche.SetActive(false);
                interactionDroite.SetActive(false);
                interactionHaut.SetActive(false);
                interactionBas.SetActive(true);
                break;
        }
    }
    #endregion

    /// <summary>
    /// The two methods read the direction independently, so their order here does not matter; both
    /// rerun every frame, so a turn moves the zones within one frame.
    /// </summary>
    private void Update()
    {
        ZoneFrappe();
        Mouvement();
    }
}
