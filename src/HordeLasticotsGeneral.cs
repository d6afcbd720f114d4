using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
---------------------------------------------------
    Projet ProjectDream


    Script qui gère le mini boss de la horde de lasticots, c'est un script général qui contrôle  les autres éléments 
    du systèmes, notamment les atterrissages et les grilles

 ---------------------------------------------------  
 */
/// <summary>
/// The encounter runs in three waves; moving to the next wave is driven only by the count of
/// destroyed lasticots.
/// </summary>
public class HordeLasticotsGeneral : ConstructeurMiniBoss // Script principale de la rencontre de la horde de lasticot
{

    // Déclaration des variables d'intérêt
    int vague; // Numéro de la vague d'ennemi
    int lasticotsCompte; // Compteur de lasticots vaincus
    int lasticotAVaincre; // Nombre de lasticots à vaincre pour achever le combat
    [SerializeField] Vector3[] lasticotRassemblement2; // Destination des lasticots apparaissant en deuxième
    [SerializeField] Vector3[] lasticotRassemblement3; // Destination des lasticots apparaissant en troisième
    [SerializeField] GameObject[] lasticotsVague1; // Lasticots convoqué en première vague
    [SerializeField] GameObject[] lasticotsVague2; // Lasticots convoqué en deuxième vague
    [SerializeField] GameObject[] lasticotsVague2Ombre; // Les ombres des lasticots de la deuxième vague
    [SerializeField] GameObject[] lasticotsVague3; // Lasticots convoqué en troisième vague
    [SerializeField] GameObject[] grilles; // Les grilles qui entoure Alex
    [SerializeField] GameObject atterrissage; // Effet d'atterissage des lasticots de la deuxième vague
    [SerializeField] GameObject arriveeParLeSol; // Effet d'atterissage des lasticots de la troisième vague
    [SerializeField] GameObject beezbiLibere; // Référence de la soeur de Alex
    [SerializeField] AudioClip ouvertureGrille; // Son d'ouverture de la grille
    [SerializeField] AudioClip saut; // Son du saut des lasticots
    [SerializeField] ProjectDreamDialogues[] dialogues; // Les Dialogues de la zone 1


    // Fonction des étapes de la rencontre
    public override IEnumerator Rencontre()
    {
      
        // Player movement is blocked for the opening dialogues and stays blocked until
        // EngagementCombat is called.
        BlocageIndetermineBool = true;

        // On affiche le dialogue du debut 
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[0]);

        while (GestionDialogues.instance.RetourneLecture()) // ️ On attend tant que le dialogue n'est pas terminé
        {
            yield return null;
        }

        // On anime les lasticots quand la rencontre commence
        for (int i = 0; i < lasticotsVague1.Length; i++)
        {
            ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, lasticotsVague1[i].GetComponent<Animator>());
            lasticotsVague1[i].GetComponent<HordeLasticots>().Actif = true;
        }

        // On affiche le dialogue de début de combat
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[1]);

        while (GestionDialogues.instance.RetourneLecture()) // ️ On attend tant que le dialogue n'est pas terminé
        {
            yield return null;
        }
        EngagementCombat();
        // Wave 1 is set after EngagementCombat, so the wave-1 lasticots switch on together with
        // the combat.
        vague++;

    }

    public override IEnumerator FinCombat()
    {
        // CombatEngage is cleared first so Update cannot start FinCombat again while the counter
        // still equals the total.
        CombatEngage = false;
        StartCoroutine(BlocageIndetermine());

        // On affiche le dialogue de fin ️
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[2]);

        while (GestionDialogues.instance.RetourneLecture()) // ️ On attend tant que le dialogue n'est pas terminé
        {
            yield return null;
        }
        // On continue la musique 
        ProjectDreamGeneral.NouvelleMusique(MusiqueApres, 1);


        // ce qui fait que beezbi est libéré
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), beezbiLibere.transform);
        // The camera's z is kept here because the camera sits at its own depth; without it the 0.1
        // distance test would never pass.
        Vector3 destinationTempo= new Vector3 (beezbiLibere.transform.position.x, beezbiLibere.transform.position.y, Camera.main.transform.position.z);
        while (!ProjectDreamGeneral.Distance(Camera.main.transform, destinationTempo, 0.1f))
        {
            yield return null;
        }    
        // A gate opens by moving 3 units up; z is set to 0 here, unlike the camera targets.
        destinationTempo = new Vector3 (grilles[0].transform.position.x, grilles[0].transform.position.y + 3, 0);
        ProjectDreamGeneral.EffetSonore(0.5f, ouvertureGrille); // On fait jouer le son des grilles
        StartCoroutine(ProjectDreamGeneral.DeplacementDestination(5f, destinationTempo, grilles[0].transform)); // On fait monter la grille

        while (!ProjectDreamGeneral.Distance(grilles[0].transform, destinationTempo, 0.1f))
        {
            yield return null;
        }

        // On affiche le dialogue de fin ️
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[3]);


        while (GestionDialogues.instance.RetourneLecture()) // ️ On attend tant que le dialogue n'est pas terminé
        {
            yield return null;
        }


        // On crée le déplacement de la soeur 
        destinationTempo = new Vector3(-5.5f, -4.5f, 0);
        // The camera speed matches the character's 17.5 so the view keeps pace with the move.
        ProjectDreamGeneral.CameraChangerVitesse(17.5f);
        StartCoroutine(ProjectDreamGeneral.DeplacementDestination(17.5f, destinationTempo, beezbiLibere.transform));
        while (!ProjectDreamGeneral.Distance(beezbiLibere.transform, destinationTempo, 0.1f))
        {
            yield return null;
        }

        // On regarde le personnage
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), beezbiLibere.transform);

        ProjectDreamGeneral.RegardSprite(beezbiLibere.transform.position, ProjectDreamGeneral.TransformAlex().position, beezbiLibere.GetComponent<Animator>());
        // One frame is waited so the facing set from RegardSprite takes effect before it is
        // overridden by Derriere.
        yield return new WaitForSeconds(Time.deltaTime);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, beezbiLibere.GetComponent<Animator>());
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, ProjectDreamGeneral.AnimatorAlex());


        // On affiche le dialogue de fin ️
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[4]);

        while (GestionDialogues.instance.RetourneLecture()) // ️ On attend tant que le dialogue n'est pas terminé
        {
            yield return null;
        }
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, ProjectDreamGeneral.AnimatorAlex());
       
        // On enlève la grille du dessus pour permettre à Alex d'accèder à la fée
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), FeeGagnee.transform);

        // On bouge la caméra pour voir où sera la sortie des grilles
        destinationTempo = new Vector3(FeeGagnee.transform.position.x, FeeGagnee.transform.position.y, Camera.main.transform.position.z);
        while (!ProjectDreamGeneral.Distance(Camera.main.transform, destinationTempo, 0.1f))
        {
            yield return null;
        }

        // The freed character is removed only after the camera has turned to the fairy, so it
        // disappears off screen.
        Destroy(beezbiLibere);
        destinationTempo = new Vector3(grilles[1].transform.position.x, grilles[1].transform.position.y + 3, 0);
        ProjectDreamGeneral.EffetSonore(0.5f, ouvertureGrille); // On fait jouer le son des grilles
        StartCoroutine(ProjectDreamGeneral.DeplacementDestination(5f, destinationTempo, grilles[1].transform)); // On fait monter la grille
        while (!ProjectDreamGeneral.Distance(grilles[1].transform, destinationTempo, 0.1f))
        {
            yield return null;
        }
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), ProjectDreamGeneral.TransformAlex());
        // The fairy's collider is enabled only after the upper gate has opened, so it cannot be
        // picked up earlier.
        FeeGagnee.GetComponent<BoxCollider2D>().enabled = true;
        destinationTempo = new Vector3(ProjectDreamGeneral.TransformAlex().position.x, ProjectDreamGeneral.TransformAlex().position.y, Camera.main.transform.position.z);
        while (!ProjectDreamGeneral.Distance(Camera.main.transform, destinationTempo, 0.1f))
        {
            yield return null;
        }
        ProcedureFin();
    }

    IEnumerator DebutSecondeVague()
    {
        vague++;
        for (int i = 0; i < lasticotsVague2.Length; i++) // On fait avancer chaque lasticots 
        {
            // Same indexing rule as the caporal: the shadow and gathering arrays must match
            // lasticotsVague2 in size.
            lasticotsVague2Ombre[i].transform.position = lasticotRassemblement2[i];
            ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, saut);
            StartCoroutine(ProjectDreamGeneral.Saut(60f, lasticotRassemblement2[i], lasticotsVague2[i])); // On fait sauter les lasticots vers leur point de rassemblement
            while (!ProjectDreamGeneral.Distance(lasticotsVague2[i].transform, lasticotRassemblement2[i], 0.1f))
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
            Instantiate(atterrissage, lasticotsVague2[i].transform.position, Quaternion.identity);
            Destroy(lasticotsVague2Ombre[i]);
            yield return new WaitForSeconds(0.5f);
            lasticotsVague2[i].GetComponent<HordeLasticots>().Actif = true; // on active les lasticots
        }
    }

    IEnumerator DebutTroisiemeVague()
    {
        vague++;
        for (int i = 0; i < lasticotsVague3.Length; i++) // On fait avancer chaque lasticots 
        {
            BoxCollider2D colliderLasticot = lasticotsVague3[i].GetComponent<BoxCollider2D>();
            // The collider stays off while the lasticot rises out of the ground, so it cannot be
            // hit or block anything before it is active.
            colliderLasticot.enabled = false;
            Instantiate(arriveeParLeSol, lasticotRassemblement3[i], Quaternion.identity);
            lasticotsVague3[i].transform.position = lasticotRassemblement3[i];
            Vector3 destinationTempo = new Vector3(lasticotRassemblement3[i].x, lasticotRassemblement3[i].y + 1f, lasticotRassemblement3[i].z);
            // It rises 1 unit at speed 2, which takes about 0.5 s before the 0.5 s wait that
            // follows.
            StartCoroutine(ProjectDreamGeneral.DeplacementDestination(2, destinationTempo, lasticotsVague3[i].transform)); // On fait sortir le lasticot du sol
            while (!ProjectDreamGeneral.Distance(lasticotsVague3[i].transform, destinationTempo, 0.1f))
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
            yield return new WaitForSeconds(0.5f);
            lasticotsVague3[i].GetComponent<HordeLasticots>().Actif = true; // on active les lasticots
            colliderLasticot.enabled = true;
            yield return new WaitForSeconds(0.25f);
        }
    }
    #region /////////////// Propriété /////////////
    public int Vague { get => vague; set => vague = value; }
    public int LasticotsCompte { get => lasticotsCompte; set => lasticotsCompte = value; }
    #endregion

    #region/////// Les Procédure et fonction supplémentaire/////
    public override void ProcedureSiVaincu()// Cette procédure est exécutée si le combat à été vaincu
    {
        // On désactive les grilles 
        grilles[0].SetActive(false);
        grilles[1].SetActive(false);

        if (FeeGagnee != null) // On vérifie que la fée est bien obtenu, si non on replace sa position à sa bonne position
        {
            int idFee = FeeGagnee.GetComponent<Fee>().RetourneID;

            if (!ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().VerificationFee(idFee))
            {
                FeeGagnee.transform.position = PositionFee;
            }
        }
    }
    #endregion



    /// <summary>
    /// Start waits 0.05 s before setup, likely so other objects finish their own Start first.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.05f);
        Preconfiguration();
        // Wave 3 is counted with lasticotRassemblement3.Length rather than lasticotsVague3.Length,
        // so the two arrays must be the same size or the end is never reached.
        lasticotAVaincre = lasticotsVague1.Length + lasticotsVague2.Length + lasticotRassemblement3.Length; // On assigne le nombre de lasticot à vaincre


        for (int i = 0; i < lasticotsVague1.Length; i++)
        {
            ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, lasticotsVague1[i].GetComponent<Animator>());
        }
    }



    void Update()
    {

        if (CombatEngage)
        {
            if (lasticotsCompte == lasticotsVague1.Length && vague == 1)
            {
                // On déclanche la deuxième 
                StartCoroutine(DebutSecondeVague());
            }
            // This threshold is cumulative: wave 1 plus wave 2, for example 4 + 3 = 7 destroyed.
            if (lasticotsCompte == lasticotsVague1.Length + lasticotsVague2.Length && vague == 2)
            {
                StartCoroutine(DebutTroisiemeVague());


            }
            if (lasticotsCompte == lasticotAVaincre && vague == 3)
            {
                StartCoroutine(FinCombat());

            }
        }
    }
}
