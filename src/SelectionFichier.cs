/*
 * Drives the save-slot menu. Picking one of three slots loads it, then shows one of three things:
 * a new-game button, the saved game's summary with play and delete buttons, or a version-mismatch
 * notice. Starting a game, new or existing, first writes the current data back to the slot, fades
 * out, and after two seconds sends the player to IntroScene1 or Sanctuaire, depending on TutoFini.
 * Retour hides every sub-menu element and re-enables the slot buttons. Update makes sure some
 * element is always selected, so menu navigation does not lose focus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Localization.Settings;
using UnityEngine.EventSystems;

public class SelectionFichier : MonoBehaviour
{
    #region SERIALIZABLE
    [SerializeField]
    private GameObject selectionPartie = null;
    [SerializeField]
    private GameObject selectionSousMenu = null;
    [SerializeField]
    private GameObject lancerPartieExistante = null;
    [SerializeField]
    private GameObject lancerNouvellePartie = null;
    [SerializeField]
    private GameObject supprimerPartie = null;
    [SerializeField]
    private GameObject retourMenuPrincipal = null;
    [SerializeField]
    private GameObject detailsPartie = null;
    [SerializeField]
    private GameObject cadre = null;
    [SerializeField]
    private GameObject mauvaiseVersion = null;
    [SerializeField]
    private TMP_Text partie1 = null;
    [SerializeField]
    private TMP_Text partie2 = null;
    [SerializeField]
    private TMP_Text partie3 = null;
    [SerializeField]
    private TMP_Text joueurPartieExistante = null;
    [SerializeField]
    private TMP_Text jouerNouvellePartie = null;
    [SerializeField]
    private TMP_Text supprimer = null;
    [SerializeField]
    private TMP_Text retour = null;
    [SerializeField]
    private TMP_Text feesNombre = null;
    [SerializeField]
    private TMP_Text bonbonsNombre = null;
    [SerializeField]
    private TMP_Text tempsJeu = null;
    [SerializeField]
    private TMP_Text alexVies = null;
    [SerializeField]
    private TMP_Text mauvaiseVersionTexte = null;
    /// <summary>
    /// Indexed 0 to 7 by AffichageEtatAlex, so it must hold at least eight sprites.
    /// </summary>
    [SerializeField]
    private Sprite[] pvSprite = null;
    [SerializeField]
    private Image alexPointsCoeur = null;
    [SerializeField]
    private Button bouttonPartie1 = null;
    [SerializeField]
    private Button bouttonPartie2 = null;
    [SerializeField]
    private Button bouttonPartie3 = null;
    [SerializeField]
    private EventSystem eventSystem = null;

    #endregion
    /// <summary>
    /// Result of PartieExistante for the chosen slot; it decides which sub-menu SelectionPartie
    /// shows.
    /// </summary>
    private bool partieExistante = false;

    /// <summary>
    /// Becomes the player's data when a new game starts.
    /// </summary>
    [SerializeField]
    private PlayerDonnees alexDonneesParDefaut = null;
    /// <summary>
    /// Becomes the live world data for a new game, and its NumeroVersion is the reference that a
    /// loaded save is compared against.
    /// </summary>
    [SerializeField]
    private Mondes mondesDonneesParDefaut = null;
    #region COROUTINE
    /// <summary>
    /// Saving comes first, so starting a new game immediately overwrites the slot with the default
    /// data. The menus are hidden before the fade so they cannot be used during the two-second
    /// wait.
    /// </summary>
    IEnumerator DemarragePartie()
    {
        ProjectDreamGeneral.GameManager().Sauvegarde();
        selectionPartie.SetActive(false);
        selectionSousMenu.SetActive(false);
        StartCoroutine(ProjectDreamGeneral.FermetureBGM(1.5f));

        ProjectDreamGeneral.FonduFermantForme();
        yield return new WaitForSeconds(2f);
        // If the tutorial is not finished, the player starts at (1.5, -8, 0) in IntroScene1;
        // otherwise at (1.5, 5, 0) in Sanctuaire. In both cases the player faces Devant.
        if (!ProjectDreamGeneral.GameManager().RetourneMondes.TutoFini) {
            ProjectDreamGeneral.TransformAlex().position = new Vector3(1.5f, -8f, 0);
            ProjectDreamGeneral.ChangementDeScene("IntroScene1", ProjectDreamGeneral.AnimatorAlex(), (int)Orientations.Devant);
        }
        else {
            ProjectDreamGeneral.TransformAlex().position = new Vector3(1.5f, 5f, 0);
            ProjectDreamGeneral.ChangementDeScene("Sanctuaire", ProjectDreamGeneral.AnimatorAlex(), (int)Orientations.Devant);
        }
    }
    #endregion
    /// <summary>
    /// Sums the hub time and the time of eight worlds as seconds and formats the total as HH:MM:SS.
    /// The hour loop yields once per hour, so the text appears one frame per hour later. Example:
    /// 3725 gives 5 seconds and 62 minutes; one loop pass then leaves 1 hour and 2 minutes, shown
    /// as 01:02:05.
    /// </summary>
    IEnumerator CalculTempsJeux() {

        Mondes mondes = ProjectDreamGeneral.GameManager().RetourneMondes;
        int totalTemps = mondes.TempsHub + mondes.MontagneVerte().TempsMonde + mondes.ArchipelPacifique().TempsMonde + mondes.ManoirDeBlacktruve().TempsMonde + mondes.DesertToupouri().TempsMonde + mondes.AlpesBlanches().TempsMonde + mondes.BoisPome().TempsMonde + mondes.CustinesToysFactor().TempsMonde + mondes.ParkisLand().TempsMonde;
        int secondes = totalTemps % 60;
        int heures = 0;
        int minutesTempo = totalTemps / 60;
        while (minutesTempo >= 60)
        {
            heures++;
            minutesTempo -= 60;
            yield return null;
        }
        string temps = "";
        // Pads hours to two digits; 100 hours or more keep all their digits.
        if (heures < 10)
        {

            temps += "0" + heures.ToString();
        }
        else
        {
            temps += heures.ToString();
        }
        temps += ":";
        if (minutesTempo < 10)
        {
            temps += "0" + minutesTempo.ToString();
        }
        else
        {
            temps += minutesTempo.ToString();
        }
        temps += ":";
        if (secondes < 10)
        {
            temps += "0" + secondes.ToString();
        }
        else
        {
            temps += secondes.ToString();
        }
        tempsJeu.text = temps;
    }
    /// <summary>
    /// Each maximum is recomputed through GameManager, which also stores it back into Mondes.
    /// </summary>
    void AffichageMonde()
    {

        bonbonsNombre.text = ProjectDreamGeneral.GameManager().RetourneMondes.TotalBonbons().ToString() + "/" + ProjectDreamGeneral.GameManager().CalculBonbonsMax().ToString();
        feesNombre.text = ProjectDreamGeneral.GameManager().RetourneMondes.TotalFees().ToString() + "/" + ProjectDreamGeneral.GameManager().CalculFeesMax().ToString();
        StartCoroutine(CalculTempsJeux());
    }
    void AffichageEtatAlex()
    {


        // Points 0 and 1 share the first sprite; from 2 upward the sprite index is points minus
        // one. Values outside 0 to 8 match no case, so the previous sprite stays.
        switch (ProjectDreamGeneral.Alex().Donnees.PointsCoeur) {
            case 0:
                alexPointsCoeur.sprite = pvSprite[0];
                break;
            case 1:
                alexPointsCoeur.sprite = pvSprite[0];
                break;
            case 2:
                alexPointsCoeur.sprite = pvSprite[1];
                break;
            case 3:
                alexPointsCoeur.sprite = pvSprite[2];
                break;
            case 4:
                alexPointsCoeur.sprite = pvSprite[3];
                break;
            case 5:
                alexPointsCoeur.sprite = pvSprite[4];
                break;
            case 6:
                alexPointsCoeur.sprite = pvSprite[5];
                break;
            case 7:
                alexPointsCoeur.sprite = pvSprite[6];
                break;
            case 8:
                alexPointsCoeur.sprite = pvSprite[7];
                break;
        }
        // Lives below 0 or above 7 match no case, so the previous text stays shown.
        switch (ProjectDreamGeneral.Alex().Donnees.Vies)
        {
            case 0:
                alexVies.text = "x0";
                break;
            case 1:
                alexVies.text = "x1";
                break;
            case 2:
                alexVies.text = "x2";
                break;
            case 3:
                alexVies.text = "x3";
                break;
            case 4:
                alexVies.text = "x4";
                break;
            case 5:
                alexVies.text = "x5";
                break;
            case 6:
                alexVies.text = "x6";
                break;
            case 7:
                alexVies.text = "x7";
                break;
        }
    }

    /// <summary>
    /// Loads before checking whether the slot exists. For an empty slot Chargement changes nothing,
    /// and the new-game path then replaces the data in memory anyway.
    /// </summary>
    public void SelectionPartie(int idSauvegarde)
    {
        ProjectDreamGeneral.GameManager().IdSauvegarde = idSauvegarde;
        ProjectDreamGeneral.GameManager().Chargement();
        retourMenuPrincipal.SetActive(true);
        selectionPartie.SetActive(false);
        // With the slot buttons disabled, no other slot can be picked while the sub-menu is open;
        // Retour enables them again.
        bouttonPartie1.enabled = false;
        bouttonPartie2.enabled = false;
        bouttonPartie3.enabled = false;
        partieExistante = ProjectDreamGeneral.GameManager().PartieExistante(idSauvegarde);
        selectionSousMenu.SetActive(true);
        if (partieExistante)
        {
            cadre.SetActive(true);
            // A save whose NumeroVersion is higher or lower than the default's can only be deleted
            // or left, not played. Only an equal version shows the details and the play button,
            // and the delete button appears in all three cases.
            if (ProjectDreamGeneral.GameManager().RetourneMondes.NumeroVersion > mondesDonneesParDefaut.NumeroVersion)
            {
                mauvaiseVersion.SetActive(true);
                mauvaiseVersionTexte.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "versionRecente");
                eventSystem.SetSelectedGameObject(retourMenuPrincipal);
            }
            else if (ProjectDreamGeneral.GameManager().RetourneMondes.NumeroVersion < mondesDonneesParDefaut.NumeroVersion)
            {
                mauvaiseVersion.SetActive(true);
                mauvaiseVersionTexte.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "versionAncienne");
                eventSystem.SetSelectedGameObject(retourMenuPrincipal);
            }

            else
            {
                lancerPartieExistante.SetActive(true);
                detailsPartie.SetActive(true);
                AffichageEtatAlex();
                AffichageMonde();
                eventSystem.SetSelectedGameObject(lancerPartieExistante);
            }
            supprimerPartie.SetActive(true);
        }
        else
        {
            lancerNouvellePartie.SetActive(true);
            eventSystem.SetSelectedGameObject(lancerNouvellePartie);
        }
    }

    public void JouerPartieExistante()
    {
        StartCoroutine(DemarragePartie());
    }
    public void JouerNouvellePartie()
    {
        ProjectDreamGeneral.Alex().Donnees = alexDonneesParDefaut;
       
        // RetourneMondes stores this reference directly, so the live world data becomes the same
        // object as mondesDonneesParDefaut.
        ProjectDreamGeneral.GameManager().RetourneMondes = mondesDonneesParDefaut;
        StartCoroutine(DemarragePartie());
    }
    public void SupprimerPartie()
    {
        // If the files are missing, Supprimer only logs a message; Retour returns to the slot list
        // either way.
        ProjectDreamGeneral.GameManager().Supprimer();
        Retour();
    }
    public void Retour()
    {
        lancerPartieExistante.SetActive(false);
        cadre.SetActive(false);
        detailsPartie.SetActive(false);
        mauvaiseVersion.SetActive(false);
        lancerNouvellePartie.SetActive(false);
        retourMenuPrincipal.SetActive(false);
        supprimerPartie.SetActive(false);
        selectionSousMenu.SetActive(false);
        bouttonPartie1.enabled = true;
        bouttonPartie2.enabled = true;
        bouttonPartie3.enabled = true;

        selectionPartie.SetActive(true);
    }
    private void Start()
    {

        // Each slot label is the localized fichierPartie string followed by a space and the slot
        // number.
        partie1.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "fichierPartie");
        partie1.text += " 1";
        partie2.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "fichierPartie");
        partie2.text += " 2";
        partie3.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "fichierPartie");
        partie3.text += " 3";
        joueurPartieExistante.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "fichierJouer");
        jouerNouvellePartie.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "fichierJouer");
        supprimer.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "fichierSupprimer");
        retour.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "fichierRetour");
    }

    private void Update()
    {
        // When nothing is selected, the EventSystem's first selected object is selected again.
        if (eventSystem.currentSelectedGameObject == null)
        {
            eventSystem.SetSelectedGameObject(eventSystem.firstSelectedGameObject);
        }
    }
}
