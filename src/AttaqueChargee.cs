/*
 * Trail effect that stays on Alex. Awake snaps it to Alex's position and sets the trail's sorting
 * order, width curve and offset from Alex's facing. FixedUpdate keeps it on Alex every physics
 * step. Start, which runs after Awake, turns emission on after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttaqueChargee : MonoBehaviour
{
    private int direction;
    private GameObject trailTransform;
    private TrailRenderer trail;

    [SerializeField]
    private AnimationCurve curveCote = new AnimationCurve();

    IEnumerator Start()
    {
        // Waits six times the current frame delta (0.02 s × 6 = 0.12 s), so the frames right after
        // placement leave no trail.
        yield return new WaitForSeconds(Time.deltaTime * 5 + Time.deltaTime);

        trail.emitting = true;
    }

    void FixedUpdate()
    {
        transform.position = ProjectDreamGeneral.TransformAlex().position;
    }

    private void Awake()
    {
        gameObject.name = "AttaqueChargee";
        trail = GetComponentInChildren<TrailRenderer>();
        trailTransform = GameObject.Find("Trail");

        transform.position = ProjectDreamGeneral.TransformAlex().position;

        direction = ProjectDreamGeneral.Alex().RetourneDirection;
        // Direction 0 keeps the prefab's trail settings. Left and right share the side width curve
        // and a 0.5 offset. Facing backward draws at sorting order 1 rather than 0.
        switch(direction)
        {
            case 0:
                break;
            case (int)Orientations.Devant:
                trail.sortingOrder = 0;
                trailTransform.transform.localPosition = new Vector3(0, 1f, 0);
                break;
            case (int)Orientations.Gauche:
                trail.sortingOrder = 0;
                trail.widthCurve = curveCote;
                trailTransform.transform.localPosition = new Vector3(0, 0.5f, 0);
                break;
            case (int)Orientations.Droite:
                trail.sortingOrder = 0;
                trail.widthCurve = curveCote;
                trailTransform.transform.localPosition = new Vector3(0, 0.5f, 0);
                break;
            case (int)Orientations.Derriere:
                trail.sortingOrder = 1;
                trailTransform.transform.localPosition = new Vector3(0, 0, 0);
                break;
        }
    }
}
