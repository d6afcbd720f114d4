/*
 * Renames its GameObject every frame, in the editor and in play mode, from the object's tag and
 * the ID or destination of the matching component, so a Fee with ID 3 becomes "Fee3". For each
 * tag, the first frame only caches the component and renaming starts on the next frame. If the
 * component is absent, GetComponent is retried every frame and the name never changes. Unknown
 * tags are ignored.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Identificateur : MonoBehaviour
{
    #region VARIABLES
    Bonbon bonbon;
    Fee fee;
    ChangeurScene changeurScene;
    CollectableLocal collectableLocal;
    #endregion
    // Update is called once per frame
    void Update()
    {
        switch (gameObject.tag)
        {
            case "Bonbon":
                if (bonbon == null)
                {
                    bonbon = GetComponent<Bonbon>();
                }
                else
                {
                    gameObject.name = "Bonbon" + bonbon.RetourneID.ToString();
                }
                break;
            // Uses the same Bonbon component as the "Bonbon" tag, with a different name prefix.
            case "BonbonsSac":
                if (bonbon == null)
                {
                    bonbon = GetComponent<Bonbon>();
                }
                else
                {
                    gameObject.name = "BonbonSac" + bonbon.RetourneID.ToString();
                }
                break;
            case "Fee":
                if (fee == null)
                {
                    fee = GetComponent<Fee>();
                }
                else
                {
                    gameObject.name = "Fee" + fee.RetourneID.ToString();
                }
                break;
            case "CollectableLocal":
                if (collectableLocal == null)
                {
                    collectableLocal = GetComponent<CollectableLocal>();
                }
                else
                {
                    gameObject.name = "CollectableLocal" + collectableLocal.RetourneID.ToString();
                }
                break;
            case "ChangeurScene":
                if (changeurScene == null)
                {
                    changeurScene = GetComponent<ChangeurScene>();
                }
                else
                {
                    // The name comes from the destination's ToString, for example "Vers_" followed
                    // by that value.
                    gameObject.name = "Vers_" + changeurScene.RetourneDestination.ToString();
                }
                break;
            default:
                break;
        }
    }
}
