/*
 * Zones drawn as sprite shapes that change the active scene's settings while the player is inside.
 * Awake makes the polygon a trigger, hides the shape and lists every other modifier. On entry, the
 * other modifiers are deactivated. The zone then either restores the scene's saved number, respawn
 * and name, or applies only its chosen changes. On exit, the others are reactivated.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(PolygonCollider2D))]
[RequireComponent(typeof(UnityEngine.U2D.SpriteShapeController))]
public class SceneBaseModificateur : MonoBehaviour
{
    [SerializeField] private bool parametresDeBase;
    [SerializeField] private bool changeNumeroScene;
    [SerializeField] private bool changePositionRespawn;
    [SerializeField] private bool changeNomScene;

    [SerializeField] private int nouveauNumeroScene;
    [SerializeField] private Vector3 nouvellePositionRespawn;
    [SerializeField] private string nouveauNomScene;

    private List<SceneBaseModificateur> autreModificateurs;

    private void Awake()
    {
        GetComponent<PolygonCollider2D>().isTrigger = true;
        GetComponent<UnityEngine.U2D.SpriteShapeController>().enabled = false;
        GetComponent<UnityEngine.U2D.SpriteShapeRenderer>().enabled = false;

        // FindObjectsOfType finds only active objects, so the list holds the modifiers that are
        // active during Awake.
        autreModificateurs = FindObjectsOfType<SceneBaseModificateur>().ToList();
        autreModificateurs.Remove(this);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == ProjectDreamGeneral.Alex().gameObject)
        {
            if(autreModificateurs != null)
            {
                for (int i = 0; i < autreModificateurs.Count; i++)
                {
                    // The others are switched off so that only this zone's settings apply until
                    // the player leaves.
                    autreModificateurs[i].gameObject.SetActive(false);
                }
            }

            // parametresDeBase takes priority, and the return skips all the other flags.
            if (parametresDeBase)
            {
                ProjectDreamGeneral.SceneActive.RetourneNumeroScene = ProjectDreamGeneral.SceneActive.MemoireNumeroScene;
                ProjectDreamGeneral.SceneActive.RetourneRespawnChute = ProjectDreamGeneral.SceneActive.MemoireRespawnChute;
                ProjectDreamGeneral.Alex().RespawnLocal = ProjectDreamGeneral.SceneActive.MemoireRespawnChute;
                ProjectDreamGeneral.SceneActive.RetourneNomScene = ProjectDreamGeneral.SceneActive.MemoireNomScene;

                return;
            }

            if(changeNumeroScene)
            {
                ProjectDreamGeneral.SceneActive.RetourneNumeroScene = nouveauNumeroScene;
                // ActiveScene is restarted after the number changes.
                StartCoroutine(ProjectDreamGeneral.SceneActive.ActiveScene()); 
            }

            if (changePositionRespawn)
            {
                ProjectDreamGeneral.SceneActive.RetourneRespawnChute = nouvellePositionRespawn;
                ProjectDreamGeneral.Alex().RespawnLocal = nouvellePositionRespawn;
            }

            if (changeNomScene)
            {
                ProjectDreamGeneral.SceneActive.RetourneNomScene = nouveauNomScene;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // Exit matches the player by the object name "Alex", while entry compares against
        // ProjectDreamGeneral.Alex() itself.
        if (autreModificateurs != null && other.gameObject.name == "Alex")
        {
            for (int i = 0; i < autreModificateurs.Count; i++)
            {
                autreModificateurs[i].gameObject.SetActive(true);
            }
        }
    }
}
