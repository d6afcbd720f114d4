using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Two-wave mini-boss. Wave 2 members jump onto the spots wave 1 held at start, and the fight ends
/// when the kill count reaches both waves combined.
/// </summary>
public class HordeNonossGeneral : ConstructeurMiniBoss
{
    // Variables
    #region
    [SerializeField] private int vague;
    public int Vague
    {
        get { return vague; }
        set { vague = value; }
    }

    // Comptage de nonoss pour chaque vague
    private int nonossCompte;
    public int NonossCompte
    {
        get { return nonossCompte; }
        set { nonossCompte = value; }
    }
    // Liste des nonoss synchronisés au bonnes positions choisies
    private List<Vector3> rassemblementNonossVague2 = new List<Vector3>();

    // Nonoss qui composent chaque vague
    [SerializeField] private GameObject[] nonossVague1;
    [SerializeField] private GameObject[] nonossVague2;

    // Leur copies délaissées sur place après la nouvelle position
    [SerializeField] private GameObject[] nonossVague2Ombre;

    // objet visuel à l'atterrissage
    [SerializeField] private GameObject atterrissage;

    /// <summary>
    /// For example, 3 wave 1 members and 3 wave 2 members gives 6. NonossCompte must reach exactly
    /// this for the end to trigger.
    /// </summary>
    int nonossAVaincre;

    // Effet sonores
    #region
    [SerializeField] private AudioClip saut;
    #endregion

    // Dialogues
    #region
    [SerializeField] private ProjectDreamDialogues[] dialogues;
    #endregion
    #endregion

    #region
    // Disco x2 !
    private EffetDiscoManoir effetDisco;
    #endregion

    // Liste des énumérateurs
    #region Code principal
    public override IEnumerator Rencontre()
    {
        // Mettre au même 'niveau de blocage' que la cloche utilisée pour détruire se script pour être évité de devoir recréer un procédure de fin
        BlocageIndetermineBool = true;

        // Dialogue title card
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[0]);
        while (GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }

        // Les premiers nonoss attaquent
        for (int i = 0; i < nonossVague1.Length; i++)
        {
            nonossVague1[i].GetComponent<HordeNonoss>().Actif = true;
        }

        // Le combat peut ensuite commencer
        EngagementCombat();

        // Wave becomes 1 only after combat is engaged, which starts the wave 1 fight and arms the
        // wave 1 check in Update.
        vague += 1;
    }

    public override IEnumerator FinCombat()
    {
        CombatEngage = false;

        // Mettre au même 'niveau de blocage' que la cloche utilisée pour détruire se script pour être évité de devoir recréer un procédure de fin
        StartCoroutine(BlocageIndetermine());

        yield return new WaitForSeconds(0.2f);

        // Dialogue fin de titre
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[1]);
        while (GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }

        // Disparition des effets de candélabres disco
        Destroy(effetDisco.gameObject);

        ProcedureFin();
    }

    IEnumerator DebutSecondeVague()
    {
        // Incremented before the first yield so Update's wave 1 check fails on the next frame;
        // otherwise a new DebutSecondeVague would start every frame.
        vague++;

        for (int i = 0; i < nonossVague2.Length; i++)
        {
            // Animation Danse simple
            Animator animator = nonossVague2[i].GetComponent<Animator>();
            animator.SetBool("Danse", false);

            yield return null;

            animator.SetFloat("PosesSpeciales", 0.2f);

            // Attente de la fin de la danse pour le lancement de la deuxième partie du combat
            HordeNonoss hordeNonoss = nonossVague2[i].GetComponent<HordeNonoss>();
            
            // Index i is used for rassemblementNonossVague2, nonossVague2Ombre and nonossVague2
            // alike, so wave 2 and its shadows must be no longer than wave 1.
            nonossVague2Ombre[i].transform.position = rassemblementNonossVague2[i];

            // Effet sonore + saut sur leur position choisie + 'Atterissage' visuel
            ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, saut);
            StartCoroutine(ProjectDreamGeneral.DeplacementDestination(40, rassemblementNonossVague2[i], nonossVague2[i].transform)); 

            // Members are handled one at a time: each jumps, lands, then finishes its dance before
            // the next one starts.
            while (ProjectDreamGeneral.Distance(nonossVague2[i].transform, rassemblementNonossVague2[i], 0.1f) == false)
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
            
            Instantiate(atterrissage, nonossVague2[i].transform.position, Quaternion.identity);

            Destroy(nonossVague2Ombre[i]);

            animator.SetFloat("PosesSpeciales", 0.3f);

            // DanseFinie is set through HordeNonoss.ActiveDanseFinie; if that is never called, the
            // coroutine waits here forever.
            while (hordeNonoss.DanseFinie == false)
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }

            // Le nonoss peut lui même choisir à qui s'attaquer en toute logique
            nonossVague2[i].tag = "EnemyStrong1";

            animator.SetFloat("PosesSpeciales", 0f);

            // L'activation permet au script de vérifier si il peut fonctionner ou non
            hordeNonoss.Actif = true;
        }

        yield break;
    }
    #endregion

    // Liste des fonctions
    #region Code principal
    public override void ProcedureSiVaincu()
    {
        // Vérification si aucune cloche déjà à l'endroit prévu
        if (FeeGagnee != null)
        {
            int idFee = FeeGagnee.GetComponent<Fee>().RetourneID;
            if (ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().VerificationFee(idFee) == false)
            {
                FeeGagnee.transform.position = PositionFee;
            }
        }
    }
    #endregion

    // Base
    #region Unity
    IEnumerator Start()
    {
        // Récupération des effets de candélabres
        effetDisco = GetComponentInChildren<EffetDiscoManoir>();

        yield return new WaitForSeconds(0.05f);

        // Fonction générale permet la mise en place des éléments indispensables au bon fonctionnement de la cloche
        Preconfiguration();

        // Comptage totale de nonoss à vaincre dans le combat
        nonossAVaincre = nonossVague1.Length + nonossVague2.Length;

        // Rassemblement des nonoss même après leur déplacment visible
        for (int i = 0; i < nonossVague1.Length; i++)
        {
            // The list is filled only after the 0.05 s wait and Preconfiguration, so it holds wave
            // 1 positions at that moment.
            rassemblementNonossVague2.Add(nonossVague1[i].transform.position);
        }
    }

    void Update()
    {
        if (CombatEngage == true)
        {
            // Premier groupe vaincu => Deuxième groupe !
            if (nonossCompte == nonossVague1.Length && vague == 1)
            {
                StartCoroutine(DebutSecondeVague());
            }

            // Deuxième groupe vaincu => Fin !
            if (nonossCompte == nonossAVaincre && vague == 2)
            {
                StartCoroutine(FinCombat());
            }
        }
    }
    #endregion
}
