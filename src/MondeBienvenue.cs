using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MondeBienvenue : MonoBehaviour
{
    private int mondeRattachement;
    [SerializeField] private ProjectDreamDialogues bienvenue;
    private ConstructeurMondes monde;
    private MontagneVerte montagneVerte;
    private ArchipelPacifique archipelPacifique;
    private ManoirDeBlacktruve manoirDeBlacktruve;
    private CaverneDiamant caverneDiamant;
    private DesertToupouri desertToupouri;
    private AlpesBlanches alpesBlanches;
    private BoisPome boisPome;
    private CustinesToysFactor custinesToysFactor;
    private ParkisLand parkisLand;


    private IEnumerator Start()
    {
        // Values 1 to 8 pick a world; anything else destroys this object.
        mondeRattachement = ProjectDreamGeneral.SceneActive.RetourneAppartenanceMonde(); // Retourne quel appartenance de monde la scène actuelle possède
        // Donne le monde actuel à un mondeConstructeur
        switch (mondeRattachement)
        {
            case 1:
                montagneVerte = ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte();
                monde = montagneVerte;
                break;
            case 2:
                archipelPacifique = ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique();
                monde = archipelPacifique;
                break;
            case 3:
                manoirDeBlacktruve = ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve();
                monde = manoirDeBlacktruve;
                break;
            case 4:
                desertToupouri = ProjectDreamGeneral.GameManager().RetourneMondes.DesertToupouri();
                monde = desertToupouri;
                break;
            case 5:
                alpesBlanches = ProjectDreamGeneral.GameManager().RetourneMondes.AlpesBlanches();
                monde = alpesBlanches;
                break;
            case 6:
                boisPome = ProjectDreamGeneral.GameManager().RetourneMondes.BoisPome();
                monde = boisPome;
                break;
            case 7:
                custinesToysFactor = ProjectDreamGeneral.GameManager().RetourneMondes.CustinesToysFactor();
                monde = custinesToysFactor;
                break;
            case 8:
                parkisLand = ProjectDreamGeneral.GameManager().RetourneMondes.ParkisLand();
                monde = parkisLand;
                break;
            default:
                // Destroy takes effect at the end of the frame, so the coroutine still reaches the
                // wait below before stopping.
                Destroy(gameObject);
                break;
        }
        // Une fois fait, le scirpt s'effondre de lui-même si cette étape est passé par quelconque moyen
        yield return new WaitForSeconds(0.1f); 
        // With no matching world, monde stays null and the check below would throw, but Destroy
        // has already ended the coroutine by then.
        ProjectDreamGeneral.Alex().Blocage = true;
        if (!monde.PremiereVisite)
        { // Cas du tutoriel à faire si jamais la scène n'a pas été visité
            // Opening animation runs in parallel; the 0.37 s wait gives it time before the text
            // starts.
            StartCoroutine(GestionDialogues.instance.Ouverture());
            yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
            GestionDialogues.instance.DemarreDialogue(bienvenue);
            yield return null; // Pour éviter une surcharge de gameObject sur la frame d'après
            // Marked only after the dialogue has started, so a visit cut off earlier shows the
            // welcome again next time.
            monde.PremiereVisite = true; // On met la scène actuelle en "visité" avec le tutoriel lancée
        }
        // Le personnage est en attente de la fin du dialogue
        while (GestionDialogues.instance.RetourneLecture())
        {
            // Reasserted every frame so nothing else can unblock Alex while the dialogue is open.
            ProjectDreamGeneral.Alex().Blocage = true; // Bloque le joueur pour quelques instants
            yield return new WaitForSeconds(Time.deltaTime);
        }
        ProjectDreamGeneral.Alex().Blocage = false; // Débloque le joueur
        // Saves after every entry, welcome shown or not, so the visited flag is written out.
        ProjectDreamGeneral.GameManager().Sauvegarde(); // Lance une sauvegarde
        this.enabled = false; // Enfin le script s'éteind
    }
}
