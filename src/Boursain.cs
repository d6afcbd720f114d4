/*
 * Moves the object forever along the points of its LineRenderer. Start copies the points once and
 * hides the line, then steps toward each point in turn and wraps back to the first after the last.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class Boursain : MonoBehaviour
{
    private int etape;
    private Vector3[] destination;
    private LineRenderer lineDeplacement;

    [SerializeField]
    private float vitesse;

    IEnumerator Start()
    {
        lineDeplacement = GetComponent<LineRenderer>();
        destination = new Vector3[lineDeplacement.positionCount];
        lineDeplacement.GetPositions(destination);
        lineDeplacement.enabled = false;
        while (true)
        {
            Vector3 prochaineDestination = destination[etape];
            while (gameObject.transform.position != prochaineDestination)
            {
                // The step is vitesse times deltaTime, clamped between 0 and vitesse. For example,
                // vitesse 2 and deltaTime 0.02 give 0.04 units per tick.
                float step = Mathf.Clamp(vitesse, 0f, vitesse * Time.deltaTime);
                gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, prochaineDestination, step);
                yield return new WaitForSeconds(Time.deltaTime);
            }
            etape += 1;
            // Wrapping to 0 makes the path loop back to the first point with no end.
            if (etape >= lineDeplacement.positionCount) { etape = 0; }
        }
    }
}
