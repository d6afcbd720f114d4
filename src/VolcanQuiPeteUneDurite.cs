/*
 * Runs an erupting-volcano sequence. Start starts the camera agitation and, after 1 s, a repeating
 * camera zoom pulse that lasts while Alex has hearts left. ActivePieges adds falling rocks and
 * enables the other lava columns. Update ends the run by emptying Alex's hearts once the countdown
 * drops under 1, and stops everything once Alex leaves the Normal state.
 */
using System.Collections;
using UnityEngine;

public class VolcanQuiPeteUneDurite : MonoBehaviour
{
    [SerializeField]
    private GameObject cailloux;

    [SerializeField]
    private GameObject[] autresColonnesLaves;

    private IEnumerator ChutePierres()
    {
        while (ProjectDreamGeneral.ChronoRetourneActivation())
        {
            // While the countdown is active, a rock falls at Alex's current position every 1.5 to
            // 2.5 s.
            yield return new WaitForSeconds(Random.Range(1.5f, 2.5f));
            
            Instantiate(cailloux, ProjectDreamGeneral.TransformAlex().position, Quaternion.identity);
        }
    }

    private IEnumerator Tremblement()
    {
        Camera cameraPrincipale = Camera.main;

        while (ProjectDreamGeneral.Alex().Donnees.PointsCoeur > 0)
        {
            // At 1.5 per second, the size goes from 6 to 5.9 in about 0.07 s and back again, so
            // each pulse lasts about 0.13 s.
            while (cameraPrincipale.orthographicSize > 5.9f)
            {
                cameraPrincipale.orthographicSize -= 1.5f * Time.deltaTime;

                yield return new WaitForSeconds(Time.deltaTime);
            }

            while (cameraPrincipale.orthographicSize < 6.0f)
            {
                cameraPrincipale.orthographicSize += 1.5f * Time.deltaTime;

                yield return new WaitForSeconds(Time.deltaTime);
            }

            // Snaps back to exactly 6 after any overshoot.
            cameraPrincipale.orthographicSize = 6.0f;

            yield return null;
        }
    }

    public void ActivePieges()
    {
        StartCoroutine(ChutePierres());

        for(int i = 0; i < autresColonnesLaves.Length; i++)
        {
            autresColonnesLaves[i].SetActive(true);
        }
    }

    private IEnumerator Start()
    {
        StartCoroutine(ProjectDreamGeneral.CameraEnerveGameplay());
        yield return new WaitForSeconds(1.0f);
        StartCoroutine(Tremblement());
    }

    private void Update()
    {
        if (ProjectDreamGeneral.ChronoRetourneTemps() < 1 && ProjectDreamGeneral.ChronoRetourneActivation())
        {
            // Emptying the hearts ends the Tremblement loop at its next check, and turning off the
            // countdown ends ChutePierres.
            ProjectDreamGeneral.Alex().Donnees.PointsCoeur = 0;
            ProjectDreamGeneral.ChronoDesactive();
        }

        if (ProjectDreamGeneral.Alex().RetourneEtat != PlayerBehavior.Etat.Normal)
        {
            enabled = false;
            // StopAllCoroutines also halts the camera agitation started in Start, since it was
            // started on this component.
            StopAllCoroutines();
        }
    }
}
