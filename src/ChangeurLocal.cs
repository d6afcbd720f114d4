/*
 * Teleports Alex within the current scene when he enters the trigger, unless the scene disables
 * exits. The screen fades out, Alex moves to target, the camera recentres, he turns to direction,
 * and the fade opens after 2.25 seconds. Blocage keeps the movement lock asserted while
 * blocageBool is true.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class ChangeurLocal : MonoBehaviour
{
    [SerializeField] private bool reafficheNom = false;
    private bool blocageBool;
    [SerializeField] private int direction;
    [SerializeField] private int typeFondu;
    [SerializeField] private Vector3 target;
    private BoxCollider2D trigger;

    private IEnumerator ExecutionChangement()
    {
        ProjectDreamGeneral.ChangeFormeFondu(typeFondu);
        blocageBool = true;
        ProjectDreamGeneral.AnimatorAlex().SetBool("IsMove", false);
        StartCoroutine(Blocage());

        ProjectDreamGeneral.FonduFermantForme();
        yield return new WaitForSeconds(1);
        ProjectDreamGeneral.TransformAlex().position = target;
        ProjectDreamGeneral.CameraRecentrageAlex();
        ProjectDreamGeneral.RegardSpriteIdependant(direction, ProjectDreamGeneral.AnimatorAlex());

        // Unless reafficheNom is set, the scene name is replaced by the string vide.
        if (!reafficheNom) ProjectDreamGeneral.SceneActive.RetourneNomScene = "vide";

        yield return new WaitForSeconds(1.25f);
        ProjectDreamGeneral.FonduOuvrantForme();
        blocageBool = false;
    }

    private IEnumerator Blocage()
    {
        // The lock is rewritten every frame, so a reset elsewhere lasts at most one frame. When
        // blocageBool turns false, the loop simply ends without clearing the lock.
        while (blocageBool)
        {
            ProjectDreamGeneral.Alex().Blocage = true;
            yield return null;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Alex" && !ProjectDreamGeneral.SceneActive.DesactiveSortie)
        {
            StartCoroutine(ExecutionChangement());
        }
    }

    private void Start()
    {
        trigger = GetComponent<BoxCollider2D>();
        trigger.isTrigger = true;
    }
}
