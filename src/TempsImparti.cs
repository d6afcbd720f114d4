/*
 * Each frame, expiry of the active timer zeroes hearts once. While hearts are zero, the listed
 * components are destroyed.
 */
using UnityEngine;

public class TempsImparti : MonoBehaviour {
    [SerializeField]
    private Component[] composantDesactivable;

    private void Update() {
        if (ProjectDreamGeneral.ChronoRetourneTemps() < 1 && ProjectDreamGeneral.ChronoRetourneActivation()) {
           ProjectDreamGeneral.Alex().Donnees.PointsCoeur = 0;
            // Turning the timer off stops the first branch from repeating.
            ProjectDreamGeneral.ChronoDesactive();
        }
        if (ProjectDreamGeneral.Alex().Donnees.PointsCoeur == 0 && composantDesactivable != null) {
            for (int i = 0; i < composantDesactivable.Length; i++) {
                Destroy(composantDesactivable[i]);
            }
        }
    }
}
