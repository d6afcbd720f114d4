using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class GestionDialogues : MonoBehaviour
{
    private bool lecture;
    private bool choixFin;
    private bool dialogueApres;

    private int etape;
    private int iteration;

    private List<string> phrases;

    [SerializeField] private GameObject nextBoutton;
    [SerializeField] private GameObject choixCanvas;
    [SerializeField] private GameObject[] choix;

    private RectTransform rectTransform;

    private List<Sprite> visages;
    [SerializeField] private Sprite parDefaut;

    [SerializeField] private Image face;
    [SerializeField] private TMP_Text contenu;
    private TMP_Text choix1;
    private TMP_Text choix2;
    private float frequenceTexte = 10f;
    private Animator animator;

    public static GestionDialogues instance; 
    [SerializeField] private EventSystem eventSystem;

    /// <summary>
    /// Blocks the player and plays the dialogue box opening animation, which takes about 0.37 s.
    /// </summary>
    public IEnumerator Ouverture()
    {
        ProjectDreamGeneral.Alex().Blocage = true;

        // Active l'animation de la boite de dialogue
        lecture = true;
        animator.Play("BoiteDialogueOuverture", 0);
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
    }
    /// <summary>
    /// Resets the line index and the remaining count so the next dialogue starts at the first line.
    /// </summary>
    IEnumerator Fermeture()
    {
        etape = 0;
        iteration = 0;

        face.sprite = parDefaut;
        contenu.text = null;

        // Effectue cette opération à la fin du dialogue
        lecture = false;
        ProjectDreamGeneral.Alex().Blocage = false;
        // When another dialogue follows, the box stays open and the closing animation is skipped.
        if(dialogueApres == false)
        {
            // Active l'animation de fermeture
            animator.Play("BoiteDialogueFermeture", 0);
            ProjectDreamGeneral.Alex().Blocage = false;
            yield return null;
        }
    }

    /// <summary>
    /// Shows the line five characters per frame; the frequence argument is not used.
    /// </summary>
    IEnumerator AffichageProgressif(string phrase, float frequence)
    {
        // Nettoyage du texte
        contenu.text = "";

        // Initialisation pour le nombre de lettres affichée en même temps
        int affichageLettres = 5;

        // Boucle pour définir le parcours de toutes les lettres de la chaînes de caractères (phrase)
        for(int i = 0; i < phrase.Length; i+=affichageLettres)
        {
            // Définition de la borne maximal pour acquérir toutes les lettres 
            int borne = Mathf.Min(i+affichageLettres, phrase.Length);
            
            // Découpage de la phrase pour déterminer les caractères à afficher
            string fragment = phrase.Substring(i, borne - i);

            // Affichage du fragment sélectionné
            contenu.text += fragment;

            // Attente avant d'afficher de nouveaux caractères
            yield return new WaitForSeconds(Time.deltaTime);
        }

        // The choice panel appears only after the last line; the other lines show the next button.
        if(choixFin == true && iteration == 0)
        {
            choixCanvas.SetActive(true);
        }
        else
        {
            nextBoutton.SetActive(true);
        }
    }
    
    /// <summary>
    /// Fills the line and portrait lists, loads the choice labels and shows the first line.
    /// </summary>
    public void DemarreDialogue(ProjectDreamDialogues dialogues)
    {
        StartCoroutine(instance.Ouverture());

        if(ProjectDreamGeneral.SceneActive.TypeDeScene() == SceneBase.TypeScene.Gameplay)
        {
            ProjectDreamGeneral.AnimatorAlex().SetBool("IsMove", false);
        }
        
        lecture = true;

        // Initialisation du texte et des photos de profil pour chaque lignes du dialogue
        phrases = new List<string>(new string[dialogues.cle.Length]);
        // The portraits list is sized from face but indexed by cle, so face needs at least as many
        // entries as cle.
        visages = new List<Sprite>(new Sprite[dialogues.face.Length]);
        
        choixFin = dialogues.choixActif;
        dialogueApres = dialogues.dialogueApres;
        
        ProjectDreamGeneral.Alex().Blocage = true;

        // Ajoute pour chaque emplacemments du dialogue le texte lu
        for(int i = 0; i < dialogues.cle.Length; i++) 
        {
            phrases[i] = dialogues.Langue(dialogues.table, dialogues.cle[i]);
            visages[i] = dialogues.face[i];
            // Iteration counts the lines still to show; the matching decrement happens per line
            // shown.
            iteration += 1;
        }

        if(choixFin == true)
        {
            // With a choice enabled, intitules needs at least two keys.
            choix1.text = dialogues.Langue(dialogues.table, dialogues.intitules[0]);
            choix2.text = dialogues.Langue(dialogues.table, dialogues.intitules[1]);
        }
        
        VerificationMessage();
    }

    // Lecture du prochain message tant qu'il en reste
    public void VerificationMessage()
    {
        nextBoutton.SetActive(false);
        
        // Vérification du nombre de dialogues arrivés
        if(iteration == 0) 
        {
            StartCoroutine(Fermeture());
            return;
        }

        AfficherProchainMessage();
    }

    // Affiche le prochain dialogue
    void AfficherProchainMessage()
    {
        // Détermine le prochain dialogue à lire
        string phrase = phrases[etape];

        // Détermine le visage associé au dialogue à lire
        Sprite visage = visages[etape];

        // Stops the reveal in progress so a quick click cannot mix two lines in the text.
        StopAllCoroutines();
        // Active la progression d'affichage de dialogue
        StartCoroutine(AffichageProgressif(phrase, frequenceTexte));
        
        face.sprite = visage;

        // Hausse l'état du pointeur de messages et réduit le nombre de messages restants
        etape++;
        iteration -= 1;
    }
    public bool RetourneLecture()
    {
        return lecture;
    }

    void Start()
    {
        // The first instance keeps its references; later copies return before any initialization.
        if(instance != null)
        {
            return;
        }

        instance = this;
        animator = GetComponent<Animator>();
        rectTransform = GetComponent<RectTransform>();
        contenu = GetComponentInChildren<TMP_Text>();
        choix1 = choix[0].GetComponent<TMP_Text>();
        choix2 = choix[1].GetComponent<TMP_Text>();
    }

    void Update()
    {
        if(eventSystem.currentSelectedGameObject == null) 
        {
            eventSystem.SetSelectedGameObject(eventSystem.firstSelectedGameObject);
        }
    }
}
