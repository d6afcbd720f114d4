/*
 * Shows the hearts and lives of the shared player data. After a 0.2 second delay it takes that
 * data and polls it about every two frames. Hearts from 0 to 8 map to pvSprite entries, with 0 and
 * 1 sharing the first, and lives from 0 to 7 map to text from "x0" to "x7". When hearts are no
 * longer above zero, the loop ends and the HUD destroys itself.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SubstitutHUD : MonoBehaviour {
    [SerializeField]
    private Sprite[] pvSprite;
    [SerializeField]
    private Image pvHud;
    [SerializeField]
    private TMP_Text viesHud;

    [SerializeField]
    private PlayerDonnees playerDonnees;

    private IEnumerator AffichageViePointCoeur() {
        // The check reads the data cached on the previous pass before it is fetched again. Values
        // outside the listed cases leave the sprite or text unchanged.
        while (playerDonnees.PointsCoeur > 0) {
            // Fetched again on each pass, so a replaced data object is picked up.
            playerDonnees = ProjectDreamGeneral.Alex().Donnees;

            if (playerDonnees != null) {
                switch (playerDonnees.PointsCoeur) {
                    case 0:
                        pvHud.sprite = pvSprite[0];
                        break;
                    case 1:
                        pvHud.sprite = pvSprite[0];
                        break;
                    case 2:
                        pvHud.sprite = pvSprite[1];
                        break;
                    case 3:
                        pvHud.sprite = pvSprite[2];
                        break;
                    case 4:
                        pvHud.sprite = pvSprite[3];
                        break;
                    case 5:
                        pvHud.sprite = pvSprite[4];
                        break;
                    case 6:
                        pvHud.sprite = pvSprite[5];
                        break;
                    case 7:
                        pvHud.sprite = pvSprite[6];
                        break;
                    case 8:
                        pvHud.sprite = pvSprite[7];
                        break;
                }
                switch (playerDonnees.Vies) {
                    case 0:
                        viesHud.text = "x0";
                        break;
                    case 1:
                        viesHud.text = "x1";
                        break;
                    case 2:
                        viesHud.text = "x2";
                        break;
                    case 3:
                        viesHud.text = "x3";
                        break;
                    case 4:
                        viesHud.text = "x4";
                        break;
                    case 5:
                        viesHud.text = "x5";
                        break;
                    case 6:
                        viesHud.text = "x6";
                        break;
                    case 7:
                        viesHud.text = "x7";
                        break;
                }
            }
            // Time.deltaTime is taken when the wait is created, so this waits about two frames.
            yield return new WaitForSeconds(Time.deltaTime * 2);
        }
        Destroy(gameObject);
    }
    private IEnumerator Start() {
        yield return new WaitForSeconds(0.2f);
        gameObject.name = "SubstitutHUD";
        playerDonnees = ProjectDreamGeneral.Alex().Donnees;

        StartCoroutine(AffichageViePointCoeur());
    }
}
