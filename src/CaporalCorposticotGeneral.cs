using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
---------------------------------------------------
    Projet ProjectDream


    Script qui gère le mini boss  des Caporals Corposticots, c'est un script général qui contrôle  les autres éléments 
    du systèmes, notamment les lasticots

 ---------------------------------------------------  
 */

public class CaporalCorposticotGeneral : ConstructeurMiniBoss // Script principale de la rencontre des Caporal corposticots
{

    // Déclaration des variables d'intérêt
    int vague; // Numéro de la vague d'ennemi
    /// <summary>
    /// Each lasticot raises this counter from its own OnDestroy, so it counts every destroyed
    /// lasticot of both waves, not only those defeated in combat.
    /// </summary>
    int lasticotsCompte; // Compteur de lasticots vaincus
    /// <summary>
    /// Set in Start as wave 1 plus wave 2 sizes, for example 3 + 4 = 7; the caporal only comes down
    /// to fight once the counter reaches exactly this value.
    /// </summary>
    int lasticotAVaincre; // Nombre de lasticots à vaincre pour achever le combat
    /// <summary>
    /// Indexed in step with lasticotsVague1, so it needs at least as many entries as that array or
    /// the march loop goes out of range.
    /// </summary>
    [SerializeField] Vector3[] lasticotRassemblement1; // Destination des lasticots apparaissant en premier
    /// <summary>
    /// Indexed in step with lasticotsVague2 and lasticotsVague2Ombre; all three arrays must hold at
    /// least lasticotsVague2.Length entries.
    /// </summary>
    [SerializeField] Vector3[] lasticotRassemblement2; // Destination des lasticots apparaissant en deuxième
    [SerializeField] GameObject atterrissageCaporal; // Effet d'atterissage des caporals le cri
    [SerializeField] GameObject caporalCorposticot; // Corposticot Caporal
    [SerializeField] GameObject[] lasticotsVague1; // Lasticots convoqué en premier
    [SerializeField] GameObject[] lasticotsVague2; // Lasticots convoqué en deuxième vague
    [SerializeField] GameObject[] lasticotsVague2Ombre; // Les ombres des lasticots de la deuxième vague
    [SerializeField] Animator caporalCorposticotAnimator; // Animator du corposicot caporal
    [SerializeField] AudioClip sautCaporalCorposticot; // Son du saut du caporal corposticot
    [SerializeField] AudioClip criCaporalCorposticot; // Cri du caporal corposticot
    [SerializeField] ProjectDreamDialogues[] dialogues; // Les Dialogues de la zone 1
    [SerializeField] MiniBossStandard caporalCorposticotComportement; // Comportement du caporal corposticot




    // Fonction des étapes de la rencontre
    public override IEnumerator Rencontre()
    {
        // The camera is sent to the caporal first, and the loop below holds the sequence until it
        // arrives within 0.1 units.
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), caporalCorposticot.transform); // On change la cible de la caméra
        while (!ProjectDreamGeneral.Distance(Camera.main.transform, caporalCorposticot.transform, 0.1f))
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        yield return new WaitForSeconds(1f);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, caporalCorposticotAnimator); // On change l'animation du caporal corposticot pour l'avant
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[0]); //️ On démarre le premier dialogue

        while (GestionDialogues.instance.RetourneLecture()) // ️ On attend tant que le dialogue n'est pas terminé
        {
            yield return null;
        }

        // Avant le combat on mémorise l'audio clip
        MemoireClip = AudioSourcePrincipal.clip;

        // Lasticots march one at a time: each must reach its gathering point before the next one
        // starts.
        for (int i = 0; i < lasticotsVague1.Length; i++) // On fait avancer chaque lasticots 
        {
            AudioSourcePrincipal.Play();
            StartCoroutine(ProjectDreamGeneral.DeplacementDestination(30f, lasticotRassemblement1[i], lasticotsVague1[i].transform)); // On fait avancer les lasticots à chaque coté du caporal
            while (!ProjectDreamGeneral.Distance(lasticotsVague1[i].transform, lasticotRassemblement1[i], 0.1f))
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
            // Actif alone does not start the lasticot; LasticotCorposticot also waits for
            // CombatEngage and a matching wave number.
            lasticotsVague1[i].GetComponent<LasticotCorposticot>().Actif = true; // on active les lasticots
            ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, lasticotsVague1[i].GetComponent<Animator>());

        }

        // Le caporal corposticot donne un ordre aux lasticots
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, caporalCorposticotAnimator);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[1]); //️ On démarre le deuxième dialogue

        while (GestionDialogues.instance.RetourneLecture()) // ️ On attend tant que le dialogue n'est pas terminé
        {
            yield return null;
        }
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), ProjectDreamGeneral.TransformAlex()); // On recentre le cible de la caméra sur Alex

        // Le combat pour la première vague de lasticot commence
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, caporalCorposticotAnimator);
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[2]); //️ On démarre le troisième dialogue

        while (GestionDialogues.instance.RetourneLecture()) // ️ On attend tant que le dialogue n'est pas terminé
        {
            yield return null;
        }
        // Le caporal corposticot saute vers le millieu de la zone
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, sautCaporalCorposticot); // On laisse sortir le son du saut du caporal corposticot
        // The jump is started without waiting, so engaging the fight and raising the wave to 1
        // happen while the caporal is still in the air.
        StartCoroutine(ProjectDreamGeneral.Saut(60f, new Vector3(87.5f, 37f, 0), caporalCorposticot));
        EngagementCombat();
        // Wave 1 lets the wave-1 lasticots whose vague field is 1 start moving, and it arms the
        // second-wave check in Update.
        vague++;
        yield return new WaitForSeconds(1);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, caporalCorposticotAnimator); // On change l'animation du caporal corposticot pour l'avant

    }
    public override IEnumerator FinCombat()
    {
        // The speed is doubled before the behaviour is turned off, so any later use of this
        // behaviour runs at twice the speed.
        caporalCorposticotComportement.Velocite *= 2f; // On rend l'ennemi plus rapide pour fuir  
        caporalCorposticotComportement.enabled = false;
        // Clearing CombatEngage first stops Update from starting FinCombat again on every frame
        // while the hit count still matches.
        CombatEngage = false;
        StartCoroutine(BlocageIndetermine());


       // On affiche le dialogue de fin ️
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[4]);

        while (GestionDialogues.instance.RetourneLecture()) // ️ On attend tant que le dialogue n'est pas terminé
        {
            yield return null;
        }

        AudioSourcePrincipal.clip = MemoireClip; // On redemande l'audio clip
        AudioSourcePrincipal.Play(); // On relance la musique 

        // Collision between layers 6 and 7 is switched off only while the caporal flees through
        // the gates, and is restored once it arrives.
        Physics2D.IgnoreLayerCollision(6, 7, true); // On supprime la collision avec les grilles 
        Vector3 destination = new Vector3(82.5f, 35.5f, 0);
        StartCoroutine(ProjectDreamGeneral.DeplacementDestination(20f, destination, caporalCorposticot.transform));
        while (!ProjectDreamGeneral.Distance(caporalCorposticot.transform, destination, 0.1f))
        {
            ProjectDreamGeneral.RegardSprite(ProjectDreamGeneral.TransformAlex().position,caporalCorposticot.transform.position, ProjectDreamGeneral.AnimatorAlex());
            yield return null;

        }
        Physics2D.IgnoreLayerCollision(6, 7, false);
        caporalCorposticot.SetActive(false);
        ProcedureFin();
    }
    IEnumerator DebutSecondeVague()
    {
        // Raising the wave at once, before any lasticot lands, is what keeps Update from starting
        // this coroutine a second time.
        vague++;
        for (int i = 0; i < lasticotsVague2.Length; i++) // On fait avancer chaque lasticots 
        {
            // The shadow is placed at the landing point before the jump starts, and it is
            // destroyed on landing.
            lasticotsVague2Ombre[i].transform.position = lasticotRassemblement2[i];
            AudioSourcePrincipal.Play();
            StartCoroutine(ProjectDreamGeneral.Saut(60f, lasticotRassemblement2[i], lasticotsVague2[i])); // On fait sauter les lasticots vers leur point de rassemblement
            while (!ProjectDreamGeneral.Distance(lasticotsVague2[i].transform, lasticotRassemblement2[i], 0.1f))
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
            Instantiate(atterrissageCaporal, lasticotsVague2[i].transform.position, Quaternion.identity);
            Destroy(lasticotsVague2Ombre[i]);
            yield return new WaitForSeconds(0.5f);
            lasticotsVague2[i].GetComponent<LasticotCorposticot>().Actif = true; // on active les lasticots
        }
    }

    IEnumerator CorposticotVaCombattre()
    {
        // The wave moves to 3 first, so Update does not start this sequence again on the next
        // frame.
        vague++;
        StartCoroutine(BlocageIndetermine());

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[3]); //️ On démarre le quatrième dialogue

        while (GestionDialogues.instance.RetourneLecture()) // ️ On attend tant que le dialogue n'est pas terminé
        {
            yield return null;
        }
        Vector3 destiSaut = new Vector3(87.5f, 29f, 0);
        StartCoroutine(ProjectDreamGeneral.Saut(60f, destiSaut, caporalCorposticot));
        while (!ProjectDreamGeneral.Distance(caporalCorposticot.transform, destiSaut, 0.1f))
        {
            yield return null;
        }
        Instantiate(atterrissageCaporal, caporalCorposticot.transform.position, Quaternion.identity);
        yield return new WaitForSeconds(0.5f);
        // The blocking is released only after the caporal lands and the landing effect has played
        // for 0.5 s.
        BlocageIndetermineBool = false;
        caporalCorposticotComportement.enabled = true;

    }
    #region /////////////// Propriété /////////////
    public int Vague { get => vague; set => vague = value; }
    public int LasticotsCompte { get => lasticotsCompte; set => lasticotsCompte = value; }
    #endregion

    #region/////// Les Procédure et fonction supplémentaire/////
    public override void ProcedureSiVaincu()// Cette procédure est exécutée si le combat à été vaincu
    {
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



    void Start()
    {
        caporalCorposticotComportement = GetComponentInChildren<MiniBossStandard>(); // On sélectionne le comportement du caporal

        Preconfiguration();
        // Wave 2 is included in the total, so the caporal stays out of the fight until every
        // lasticot is gone.
        lasticotAVaincre = lasticotsVague1.Length + lasticotsVague2.Length; // On assigne le nombre de lasticot à vaincre
    }



    void Update()
    {

        if (CombatEngage)
        {
            // Each check also tests the wave number, so it fires only once; the waves then follow
            // 1 → 2 → 3 as each one starts.
            if (lasticotsCompte == lasticotsVague1.Length && vague == 1)
            {
                // On déclanche la deuxième 
                StartCoroutine(DebutSecondeVague());
            }
            if (lasticotsCompte == lasticotAVaincre && vague == 2)
            {

                StartCoroutine(CorposticotVaCombattre());
            }
            // Equality is used: if CoupsRecus skips past CoupsNecessaires, FinCombat never starts.
            if (caporalCorposticotComportement.CoupsRecus == caporalCorposticotComportement.CoupsNecessaires) // Si le caporal corposticot perd le combat contre alex
            {
                StartCoroutine(FinCombat());
            }
        }
    }
}
