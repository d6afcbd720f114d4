/*
 * Drives the in-game HUD. After about one frame, Start caches the player data and the "/max"
 * suffixes, then starts two endless polling coroutines: one for heart points and lives, one for
 * the current world's collectible counts. Other code triggers screen transitions through
 * JoueFermeture and JoueOuverture, whose coroutines keep handles so each can stop the other. It
 * starts the 3-2-1 countdown through DemarreCompteARebour, and the countdown's end can be read
 * through FinCompteARebour. Update shows a frame-rate figure every frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Localization.Settings;

public class Hud : MonoBehaviour
{
    /// <summary>
    /// Colour for a count that has reached its maximum; other code reads it through
    /// CouleurObjectifRempli.
    /// </summary>
    [SerializeField] Color objectifRempli = new Color(0f, 0.75f, 0f, 1f);
    /// <summary>
    /// Raised by the countdown at its final sound and lowered after its last fade; the public
    /// property can also change it.
    /// </summary>
    private bool finCompteARebour;

    /// <summary>
    /// Each holds "/" plus the world-wide maximum, built once in Start and appended to the current
    /// count.
    /// </summary>
    private string quantiteBonbons;
    private string quantiteCollectablesLocaux;
    private string quantiteFees;

    [SerializeField] private GameObject pvCanvas;
    [SerializeField] private GameObject viesCanvas;
    [SerializeField] private GameObject etatMonde;
    [SerializeField] private GameObject etatCollectablesLocaux;
    [SerializeField] private GameObject compteARebour;
    [SerializeField] private GameObject conteneurEtats;

    [SerializeField] private Sprite[] pvSprite;
    [SerializeField] private Sprite[] collectablesLocauxSprites;
    [SerializeField] private Sprite[] fonduSprite;

    [SerializeField] private Animator animatorFondu;
    [SerializeField] private Animator animatorNomLieu;

    [SerializeField] private Image collectablesLocauxHud;
    [SerializeField] private Image fonduAlpha;
    [SerializeField] private Image fonduEcran;
    [SerializeField] private Image pvHud;

    [SerializeField] private TMP_Text nomSceneText;
    [SerializeField] private TMP_Text viesHud;
    [SerializeField] private TMP_Text nombreBonbons;
    [SerializeField] private TMP_Text nombreFees;
    [SerializeField] private TMP_Text nombreCollectablesLocaux;
    [SerializeField] private TMP_Text decompteA;
    [SerializeField] private TMP_Text decompteB;
    [SerializeField] private TMP_Text frametage;

    [SerializeField] private AudioClip fonduEntree;
    [SerializeField] private AudioClip fonduSortie;

    private PlayerDonnees playerDonnees;
    private SonsSysteme sonsSysteme;
    private ConstructeurMondes monde;
    /// <summary>
    /// Handles of the running transition coroutines, kept so that opening and closing can cancel
    /// each other.
    /// </summary>
    private Coroutine ouverture;
    private Coroutine fermeture;

    IEnumerator AffichageViePointCoeur() // Affichage des Vies et des Points de Coeurs
    {
        while(true) 
        {
            // Skipped until Start has assigned playerDonnees; after that the reference is
            // refreshed on each pass.
            if(playerDonnees != null) 
            {
                playerDonnees = ProjectDreamGeneral.Alex().Donnees;

                // Both panels show only in gameplay scenes while the player is in the Normal
                // state.
                if(ProjectDreamGeneral.SceneActive.TypeDeScene() == SceneBase.TypeScene.Gameplay && ProjectDreamGeneral.Alex().RetourneEtat == PlayerBehavior.Etat.Normal)
                {
                    pvCanvas.SetActive(true);
                    viesCanvas.SetActive(true);

                    // Points 0 and 1 share the first sprite, and 2 to 8 use index value minus one,
                    // so pvSprite needs eight entries. Values outside 0 to 8 keep the previous
                    // sprite.
                    switch(playerDonnees.PointsCoeur)
                    {
                        case 0 : pvHud.sprite = pvSprite[0]; break;
                        case 1 : pvHud.sprite = pvSprite[0]; break;
                        case 2 : pvHud.sprite = pvSprite[1]; break;
                        case 3 : pvHud.sprite = pvSprite[2]; break;
                        case 4 : pvHud.sprite = pvSprite[3]; break;
                        case 5 : pvHud.sprite = pvSprite[4]; break;
                        case 6 : pvHud.sprite = pvSprite[5]; break;
                        case 7 : pvHud.sprite = pvSprite[6]; break;
                        case 8 : pvHud.sprite = pvSprite[7]; break;
                    }

                    // Lives above 7 or below 0 leave the last text shown.
                    switch(playerDonnees.Vies)
                    {
                        case 0 : viesHud.text = "x0"; break;
                        case 1 : viesHud.text = "x1"; break;
                        case 2 : viesHud.text = "x2"; break;
                        case 3 : viesHud.text = "x3"; break;
                        case 4 : viesHud.text = "x4"; break;
                        case 5 : viesHud.text = "x5"; break;
                        case 6 : viesHud.text = "x6"; break;
                        case 7 : viesHud.text = "x7"; break;
                    }
                }
                else
                {
                    pvCanvas.SetActive(false);
                    viesCanvas.SetActive(false);
                }
            }
            // Waits about two frames between refreshes.
            yield return new WaitForSeconds(Time.deltaTime * 2f);
        }
    }
    /// <summary>
    /// Shows candy, local collectible and fairy counts for the current world; world numbers start
    /// at 1. Silop, like the hub, has no world record, so the panel stays hidden there.
    /// </summary>
    IEnumerator EtatMonde() // Affichage des valeurs associées au Monde en cours
    {
        while(true) 
        {
            if(ProjectDreamGeneral.SceneActive.TypeDeScene() == SceneBase.TypeScene.Gameplay && ProjectDreamGeneral.Alex().RetourneEtat == PlayerBehavior.Etat.Normal && ProjectDreamGeneral.SceneActive.RetourneAppartenanceMonde() > 0 && ProjectDreamGeneral.SceneActive.RetourneMonde != SceneBase.Monde.Silop) 
            {
                // World 1 uses collectablesLocauxSprites[0] and world 8 uses [7]; the guard above
                // keeps the index at zero or more.
                etatMonde.SetActive(true);

                // Attribution du Sprite des Collectables Locaux en fonction de l'appartenace au monde
                collectablesLocauxHud.sprite = collectablesLocauxSprites[ProjectDreamGeneral.SceneActive.RetourneAppartenanceMonde()-1];
                
                // Récupération des données du Monde concerné depuis le Gestionnaire de Monde
                switch(ProjectDreamGeneral.SceneActive.RetourneAppartenanceMonde()) 
                {
                    // World numbers 1 to 8 each map to one world record from the game manager.
                    case 1 : monde = ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte(); break;
                    case 2 : monde = ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique(); break;
                    case 3 : monde = ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve(); break;
                    case 4 : monde = ProjectDreamGeneral.GameManager().RetourneMondes.DesertToupouri(); break;
                    case 5 : monde = ProjectDreamGeneral.GameManager().RetourneMondes.AlpesBlanches(); break;
                    case 6 : monde = ProjectDreamGeneral.GameManager().RetourneMondes.BoisPome(); break;
                    case 7 : monde = ProjectDreamGeneral.GameManager().RetourneMondes.CustinesToysFactor(); break;
                    case 8 : monde = ProjectDreamGeneral.GameManager().RetourneMondes.ParkisLand(); break;

                    default : etatMonde.SetActive(false); break;
                }

                // Affichage du nombre de Bonbons récoltés dans le Monde
                nombreBonbons.text = monde.NbBonbon + quantiteBonbons;

                // Affichage du nombre de Collectables Locaux récoltés dans le Monde
                nombreCollectablesLocaux.text = monde.NbCollectablesLocaux + quantiteCollectablesLocaux;

                // Affichage du nombre de Fées récoltées dans le Monde
                nombreFees.text = monde.NbFees + quantiteFees;

                // The local-collectible panel shows only while its quest has started and is not
                // yet finished.
                if(monde.QueteCollectablesLocaux == true && monde.QueteCollectablesLocauxFinie == false) 
                {
                    etatCollectablesLocaux.SetActive(true);
                }
                else
                {
                    etatCollectablesLocaux.SetActive(false);
                }

                // Recolours the three counts now that monde holds this world. For example, with a
                // candy maximum of 100, a count of 12 reads 12/100 in white, and 100 reads 100/100
                // in objectifRempli.
                ColorisationStat();
            }
            else
            {
                etatMonde.SetActive(false);
            }

            // Refreshes about every two and a half frames.
            yield return new WaitForSeconds(Time.deltaTime * 2.5f);
        }
    }
    IEnumerator Fermeture()
    {
        // Blocks the player for the length of the closing fade.
        ProjectDreamGeneral.Alex().Blocage = true;

        // Stops the running opening, so it does not free the player or show the place name mid-close.
        if(ouverture != null) StopCoroutine(ouverture);
        animatorNomLieu.Play("NomLieuStop", 0);
        nomSceneText.text = ""; 

        ProjectDreamGeneral.EffetSonore(0.5f, fonduSortie);

        // Closing sets the mask to 12480 square and opening sets it to 1840, each before its
        // animation plays.
        Vector2 rectOpaque = new Vector2 (12480, 12480);
        fonduAlpha.rectTransform.sizeDelta = rectOpaque;
        
        // Fondu fermant
        animatorFondu.Play("FonduFormeFermant", 0);
        // Matches the 1.25-second wait in Ouverture; the player is released only after it.
        yield return new WaitForSeconds(1.25f);
        ProjectDreamGeneral.Alex().Blocage = false;
    }
    IEnumerator Ouverture()
    {
        ProjectDreamGeneral.Alex().Blocage = true;

        // Cancels a running close so that its remaining wait and unblock do not overlap this
        // opening.
        if(fermeture != null) StopCoroutine(fermeture);

        animatorNomLieu.Play("NomLieuStop", 0);
        nomSceneText.text = ""; 

        ProjectDreamGeneral.EffetSonore(0.5f, fonduEntree);

        Vector2 rectTransparent = new Vector2 (1840, 1840);
        fonduAlpha.rectTransform.sizeDelta = rectTransparent;
        
        // Fondu ouvert
        animatorFondu.Play("FonduFormeOuvrant", 0);
        yield return new WaitForSeconds(1.25f);
        ProjectDreamGeneral.Alex().Blocage = false;
        // The place name only appears once the opening is over.
        StartCoroutine(NomDeLaScene());
    }
    IEnumerator NomDeLaScene()
    {
        yield return new WaitForSeconds(0.25f);
        nomSceneText.text = ProjectDreamGeneral.SceneActive.RetourneNomScene; 

        // A scene without a name shows no text and plays no name animation.
        if(ProjectDreamGeneral.SceneActive.RetourneNomScene != null)
        {
            animatorNomLieu.Play("NomLieu", 0);
        }
    }
    IEnumerator CompteARebour() 
    {
        compteARebour.SetActive(true);
        Color couleurAlpha = new Color(1f, 1f, 1f, 1f);
        decompteA.color = couleurAlpha;
        decompteB.color = couleurAlpha;

        // For each digit, both texts start at size 300 and shrink at 600 per second to 180, taking
        // about 0.2 s. Then decompteA fades over about half a second while growing, followed by a
        // one-second pause. decompteB keeps the shrunk size and full opacity, so only decompteA
        // animates out.
        for(int i = 3; i > 0; i--)
        {
            sonsSysteme.JouerDecompte();

            decompteA.fontSize = 300;
            decompteB.fontSize = decompteA.fontSize;
            decompteA.text = i.ToString();
            decompteB.text = i.ToString();

            while(decompteA.fontSize > 180) 
            {
                decompteA.fontSize -= 600f * Time.deltaTime;
                decompteB.fontSize = decompteA.fontSize;
                yield return new WaitForSeconds(Time.deltaTime);
            }

            couleurAlpha = new Color(1f, 1f, 1f, 1f);
            decompteA.color = couleurAlpha;

            while(decompteA.color.a > 0) 
            {
                couleurAlpha.a -= Time.deltaTime * 2f;
                decompteA.fontSize += 600f * Time.deltaTime;
                decompteA.color = couleurAlpha;
                yield return new WaitForSeconds(Time.deltaTime);
            }

            yield return new WaitForSeconds(1f);
        }  

        // Son de fin
        
        sonsSysteme.JouerDecompteFini();
        finCompteARebour = true;

        decompteA.fontSize = 300;
        decompteB.fontSize = decompteA.fontSize;
        decompteA.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "hudDecompte");
        decompteB.text = decompteA.text;

        while(decompteA.fontSize > 180) 
        {
            decompteA.fontSize -= 600f * Time.deltaTime;
            decompteB.fontSize = decompteA.fontSize;
            yield return new WaitForSeconds(Time.deltaTime);
        }

        couleurAlpha = new Color(1f, 1f, 1f, 1f);
        decompteA.color = couleurAlpha;

        // Unlike with the digits, both texts fade here, with decompteB growing at half the rate of
        // decompteA.
        while(decompteA.color.a > 0) 
        {
            couleurAlpha.a -= Time.deltaTime * 2f;
            decompteA.fontSize += 600f * Time.deltaTime;
            decompteB.fontSize += 300f * Time.deltaTime;

            decompteA.color = couleurAlpha;
            decompteB.color = couleurAlpha;

            yield return new WaitForSeconds(Time.deltaTime);
        }
        
        compteARebour.SetActive(false);
        finCompteARebour = false;

        yield return null;
    }

    IEnumerator Start()
    {
        // The player data and world maxima are read only after about one frame, and both
        // coroutines start after that.
        yield return new WaitForSeconds(Time.deltaTime);

        // Attribution des informations du joueur 
        playerDonnees = ProjectDreamGeneral.Alex().Donnees;

        quantiteBonbons = "/" + ProjectDreamGeneral.GameManager().RetourneMondes.BonbonsMax();
        quantiteCollectablesLocaux = "/" + ProjectDreamGeneral.GameManager().RetourneMondes.CollectablesLocauxMax();
        quantiteFees = "/" + ProjectDreamGeneral.GameManager().RetourneMondes.FeesMax();
        
        StartCoroutine(AffichageViePointCoeur());
        StartCoroutine(EtatMonde());

    }

    void Awake()
    {
        gameObject.name = "HUD";

        sonsSysteme = GetComponentInChildren<SonsSysteme>();
    }

    void Update()
    {
        // Frame rate from the smoothed frame time, truncated: 0.016 s gives 62.
        frametage.text = ((int)(1.0f / Time.smoothDeltaTime)).ToString();
    }

    public bool FinCompteARebour 
    {
        get { return finCompteARebour; }
        set { finCompteARebour = value; }
    }

    void ColorisationStat() 
    {
        // Only an exact match with the maximum uses objectifRempli; any other value, including one
        // above it, is white. This relies on monde having been set by EtatMonde in the same pass.
        if(monde.NbBonbon == ProjectDreamGeneral.GameManager().RetourneMondes.BonbonsMax()) 
        {
            nombreBonbons.color = objectifRempli;
        }
        else 
        {
            nombreBonbons.color = Color.white;
        }

        if(monde.NbCollectablesLocaux == ProjectDreamGeneral.GameManager().RetourneMondes.CollectablesLocauxMax()) 
        {
            nombreCollectablesLocaux.color = objectifRempli;
        }
        else 
        {
            nombreCollectablesLocaux.color = Color.white;
        }

        if(monde.NbFees == ProjectDreamGeneral.GameManager().RetourneMondes.FeesMax()) 
        {
            nombreFees.color = objectifRempli;
        }
        else 
        {
            nombreFees.color = Color.white;
        }
    }

    public Color CouleurObjectifRempli() 
    {
        return objectifRempli;
    }

    public void ArretNomDeLaScene() // Stop l'animation du nom du lieu ou du monde
    {
        animatorNomLieu.Play("NomLieuStop", 0);
    }

    public void ChangeFondu(int fondu) // Change la Sprite de fondu
    {
        // An index outside fonduSprite is ignored and leaves the current sprite.
        if(fondu >= 0 && fondu < fonduSprite.Length) 
        {
            fonduAlpha.sprite = fonduSprite[fondu];
        }
    }

    public void DemarreCompteARebour() // Active le compte à rebour
    {
        StartCoroutine(CompteARebour());
    }

    public void HudVisible(bool visible) // Affiche ou masque le HUD
    {
        conteneurEtats.SetActive(visible);
    }

    public void JoueFermetureFondu() // Active le fondu de fermeture
    {
        animatorNomLieu.Play("NomLieuStop", 0);
        // Plays on animator layer 1, while the transition coroutines play on layer 0.
        animatorFondu.Play("FonduFermant", 1);
    }

    public void JoueOuvertureFondu() // Active le fondu d'ouverture
    {
        animatorFondu.Play("FonduOuvrant", 1);
    }

    public void JoueFermeture() // Active la fermeture du fondu 
    {
        // The handle lets Ouverture stop this close.
        fermeture = StartCoroutine(Fermeture());
    }

    public void JoueOuverture() // Active l'ouverture du fondu 
    {
        // The handle lets Fermeture stop this opening.
        ouverture = StartCoroutine(Ouverture());
    }
}
