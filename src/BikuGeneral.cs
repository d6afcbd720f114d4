/*
 * Scripts the Biku mini-boss encounter from start to finish. Rencontre plays the opening cutscene:
 * three narrative poulpatunes converge on Alex, the scene fades to Alex tied up beside Henke, a
 * chain of dialogues runs, and the rope breaks. Biku's behaviour and the shield poulpatunes are
 * then enabled and EngagementCombat is called. Update watches Biku's hit counter and starts
 * FinCombat once it reaches the required total; FinCombat shuts the fight down, plays Biku's
 * escape, frees Henke, refills Alex's hearts and ends with ProcedureFin. Nearly every step follows
 * one pattern: open the dialogue box, start a dialogue, then yield each frame while
 * GestionDialogues reports it is still reading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization.Settings;
using TMPro;

// Confrontation du mi-boss d'Archipel Pacifique
public class BikuGeneral : ConstructeurMiniBoss
{
   /// <summary>
   /// Shared between Rencontre and EffetBagarePoulpatunes. The shake loop runs only while this is
   /// true, and Rencontre clears it at the fade-out to stop the shaking.
   /// </summary>
   private bool effetCamera;
   [SerializeField] private GameObject[] poulpatunes;
   [SerializeField] private GameObject poussiereCombat;
   [SerializeField] private GameObject henke;
   [SerializeField] private GameObject dylou, biku;
   [SerializeField] private GameObject interlude;
   [SerializeField] private GameObject cordeAlex;
   [SerializeField] private GameObject cordeHenke;

   [SerializeField] private Transform positionDiscussionHenke;
   [SerializeField] private Transform yeuxAlex;
   [SerializeField] private BoxCollider2D potenceAlex;

   Animator henkeAnimator;
   Animator bikuAnimator;
   [SerializeField] private TMP_Text texteInterlude;

   [SerializeField] private AudioClip alexCri, vinyle, bikuFuite, bisou, cordeLibere, valdingue;

   /// <summary>
   /// Shield poulpatunes. Start turns indices 0 to 3 to the right and 4 to 7 to the left, so the
   /// array needs at least eight entries. Index 0 is the one knocked away during Dylou's animation.
   /// </summary>
   [SerializeField] private PoulpatuneBiku[] poulpatunesActifs;
   /// <summary>
   /// Rencontre reads dialogues 0 through 18, so that array needs nineteen entries. FinCombat reads
   /// dialoguesFin 0 through 3, so it needs four.
   /// </summary>
   [SerializeField] private ProjectDreamDialogues[] dialogues, dialoguesFin;

   /// <summary>
   /// Start replaces this with the Biku component found among this object's children.
   /// </summary>
   [SerializeField] private Biku bikuComportement;

   // Effet léger de secousses durant le combat d'immobilisation
   private IEnumerator EffetBagarePoulpatunes()
   {
      effetCamera = true;

      while (effetCamera)
      {
         // Random.Range with integer bounds excludes the upper bound, so each pause is 1 or 2
         // seconds.
         yield return new WaitForSeconds(Random.Range(1, 3));

         // The flag is checked again after the pause, so no new shake starts once Rencontre has
         // cleared it during the wait.
         if (effetCamera)
         {
            StartCoroutine(ProjectDreamGeneral.CameraEnerveGameplay());
         }
      }
   }

   // Rencontre
   public override IEnumerator Rencontre()
   {
      // Places the dust effect on Alex now. It stays hidden until the poulpatunes arrive.
      poussiereCombat.transform.position = ProjectDreamGeneral.TransformAlex().position;
      yield return new WaitForSeconds(0.5f); // Chargement d'échappatoire
     
      GestionDialogues.instance.DemarreDialogue(dialogues[0]);
      while (GestionDialogues.instance.RetourneLecture())
      {
         yield return null;
      }

      yield return new WaitForSeconds(0.5f);

      // Déplacement des ennemis
      for (int i = 0; i < poulpatunes.Length; i ++ )
      {
         // Each poulpatune heads toward Alex at speed 20, aiming at Alex's position as it is at
         // this moment. The loop below waits until the first three are all within 0.125 of Alex,
         // so poulpatunes needs at least three entries. Any extra ones move but are not waited
         // for.
         StartCoroutine(ProjectDreamGeneral.DeplacementDestination(20, ProjectDreamGeneral.TransformAlex().position, poulpatunes[i].transform));
      }

      // Comparaison arrivés des ennemis
      while (!ProjectDreamGeneral.Distance(poulpatunes[0].transform, ProjectDreamGeneral.TransformAlex(), 0.125f) || 
      !ProjectDreamGeneral.Distance(poulpatunes[1].transform, ProjectDreamGeneral.TransformAlex(), 0.125f) ||
      !ProjectDreamGeneral.Distance(poulpatunes[2].transform, ProjectDreamGeneral.TransformAlex(), 0.125f))
      {
         yield return null;
      }

      // Petit effet sur caméra
      StartCoroutine(EffetBagarePoulpatunes());

      // The dust and the main audio source run together during the immobilisation brawl, and both
      // are stopped after the fade-out.
      poussiereCombat.SetActive(true);
      AudioSourcePrincipal.Play();     
   
      // Dialogue de combat d'immobilisation
      StartCoroutine(GestionDialogues.instance.Ouverture());
      // Each Ouverture is followed by a wait of TEMPSOUVERTUREINTERFACE before DemarreDialogue,
      // giving the dialogue box time to open.
      yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);

      GestionDialogues.instance.DemarreDialogue(dialogues[1]);
      while (GestionDialogues.instance.RetourneLecture())
      {
         yield return null;
      }

      // Transition rapide entre le combat et le réveil
      ProjectDreamGeneral.FonduFermant();
      // Clearing the flag ends the shake loop, but a shake that has already started is not stopped
      // by this.
      effetCamera = false;
      yield return new WaitForSeconds(0.5f);

      AudioSourcePrincipal.Stop();
      poussiereCombat.SetActive(false);

      // Alex is teleported beside Henke while the screen is dark. The camera is sent to the Henke
      // discussion point at speed 100 so it arrives before the fade opens, and
      // CameraVitesseInitiale restores the normal speed after the next wait.
      ProjectDreamGeneral.TransformAlex().position = new Vector3(2, 59.7f, 0);
      ProjectDreamGeneral.CameraChangerCible(100f, positionDiscussionHenke);
      ProjectDreamGeneral.Alex().InterversionAnimator((int)SceneAlex.Cle);

      // PosesSpeciales selects Alex's special pose. The value changes before each group of
      // dialogue below to match the scene.
      ProjectDreamGeneral.AnimatorAlex().SetFloat("PosesSpeciales",0.4f);
      yield return new WaitForSeconds(1f);

      ProjectDreamGeneral.CameraVitesseInitiale();
      yield return new WaitForSeconds(1f);

      ProjectDreamGeneral.FonduOuvrant();
      yield return new WaitForSeconds(2f);

      // Dialogue avec Henke
      ProjectDreamGeneral.AnimatorAlex().SetFloat("PosesSpeciales",0.5f);
      yield return new WaitForSeconds(0.5f);

      henkeAnimator.SetFloat("PosesSpeciales", 0.2f);
      StartCoroutine(GestionDialogues.instance.Ouverture());
      yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);

      GestionDialogues.instance.DemarreDialogue(dialogues[2]);
      while (GestionDialogues.instance.RetourneLecture())
      {
         yield return null;
      }

      ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREINTERACTION, vinyle);

      ProjectDreamGeneral.AnimatorAlex().SetFloat("PosesSpeciales",0.6f);
      GestionDialogues.instance.DemarreDialogue(dialogues[3]);
      while (GestionDialogues.instance.RetourneLecture())
      {
         yield return null;
      }

      ProjectDreamGeneral.AnimatorAlex().SetFloat("PosesSpeciales",0.7f);
      GestionDialogues.instance.DemarreDialogue(dialogues[4]);
      while (GestionDialogues.instance.RetourneLecture())
      {
         yield return null;
      }

      henkeAnimator.SetFloat("PosesSpeciales", 0.3f);
      GestionDialogues.instance.DemarreDialogue(dialogues[5]);
      while (GestionDialogues.instance.RetourneLecture())
      {
         yield return null;
      }

      ProjectDreamGeneral.AnimatorAlex().SetFloat("PosesSpeciales",0.8f);
      GestionDialogues.instance.DemarreDialogue(dialogues[6]);
      while (GestionDialogues.instance.RetourneLecture())
      {
         yield return null;
      }

      henkeAnimator.SetFloat("PosesSpeciales", 0.1f);
      ProjectDreamGeneral.AnimatorAlex().SetFloat("PosesSpeciales",0.7f);

      // Dialogue avec Biku 
      ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), biku.transform);
      // Waits until the main camera is within 0.1 of Biku before Biku starts moving.
      while (!ProjectDreamGeneral.Distance(Camera.main.transform, biku.transform, 0.1f))
      {
         yield return null;
      }
      yield return new WaitForSeconds(0.5f);

      Vector3 destinationTempo = new Vector3(0, 43, 0);
      // Biku moves to (0, 43) at speed 5. The loop has to wait for arrival because
      // DeplacementDestination runs as a separate coroutine.
      StartCoroutine(ProjectDreamGeneral.DeplacementDestination(5, destinationTempo, biku.transform));
      while (!ProjectDreamGeneral.Distance(biku.transform, destinationTempo, 0.1f))
      {
         yield return null;
      }
      yield return new WaitForSeconds(0.1f);

      ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, bikuAnimator);
      // Biku's collider is turned on here. FinCombat turns it off again before the escape.
      biku.GetComponent<BoxCollider2D>().enabled = true;

      StartCoroutine(GestionDialogues.instance.Ouverture());
      yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE); 

      GestionDialogues.instance.DemarreDialogue(dialogues[7]);
      while (GestionDialogues.instance.RetourneLecture())
      {
         yield return null;
      }

      // Biku then moves back to (0, 57) and turns its back before the next dialogue.
      destinationTempo = new Vector3(0, 57, 0);
      StartCoroutine(ProjectDreamGeneral.DeplacementDestination(5, destinationTempo, biku.transform));
      while (!ProjectDreamGeneral.Distance(biku.transform, destinationTempo, 0.1f))
      {
         yield return null;
      }
      ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, biku.GetComponent<Animator>());

      StartCoroutine(GestionDialogues.instance.Ouverture());
      yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE); 

      GestionDialogues.instance.DemarreDialogue(dialogues[8]);
      while (GestionDialogues.instance.RetourneLecture())
      {
         yield return null;
      }


      ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Gauche, biku.GetComponent<Animator>());
      GestionDialogues.instance.DemarreDialogue(dialogues[9]);
      while (GestionDialogues.instance.RetourneLecture())
      {
         yield return null;
      }

      // Cloche poulpatune qui attaque Dylou
      Animation dylouAnim = dylou.GetComponent<Animation>();
      // This is set once Dylou passes x = -4.5. It makes the knock-away sound and the FinCombat
      // call on shield 0 happen only once, even though the loop checks every frame while the
      // Animation plays.
      bool poulpatuneRenverse = false;
      dylouAnim.Play();

      while (dylouAnim.isPlaying)
      {
         if (dylou.transform.position.x > -4.5f && !poulpatuneRenverse)
         {
            poulpatuneRenverse = true;
            ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, valdingue);
            poulpatunesActifs[0].enabled = true;
            poulpatunesActifs[0].FinCombat();
         }
         
         yield return null;
      }

      ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, bikuAnimator);

      // Frappe violente d'Alex
      ProjectDreamGeneral.AnimatorAlex().SetFloat("PosesSpeciales", 0.9f);

      StartCoroutine(GestionDialogues.instance.Ouverture());
      yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE); 

      GestionDialogues.instance.DemarreDialogue(dialogues[10]);
      while (GestionDialogues.instance.RetourneLecture())
      {
         yield return null;
      }

      // Cri d'Alex qui fait tout sursauter
      ProjectDreamGeneral.AnimatorAlex().SetFloat("PosesSpeciales", 1f);
      // Moves Alex's eyes object to match the scream pose. The loop below hides it.
      yeuxAlex.position = new Vector3(2, 60.5f, 0);
      ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREINTERACTION, alexCri);
      GestionDialogues.instance.DemarreDialogue(dialogues[11]);
      while (GestionDialogues.instance.RetourneLecture())
      {
         yield return null;
      }

      // Cri de pensées
      for (int i = 12; i < 18; i += 2)
      {
         // Runs for i = 12, 14 and 16. Each pass shows the first localized line of dialogues[i] as
         // full-screen interlude text, with the HUD hidden, for 2.5 seconds. It then plays
         // dialogues[i + 1] as a normal dialogue, so entries 12 to 17 are used in pairs.
         interlude.SetActive(true);
         ProjectDreamGeneral.HudVisible(false);
         // Only the table and the first key of the entry are read; the rest of that dialogue is
         // never shown.
         texteInterlude.text = LocalizationSettings.StringDatabase.GetLocalizedString(dialogues[i].table, dialogues[i].cle[0]);

         ProjectDreamGeneral.AnimatorAlex().SetFloat("PosesSpeciales", 0.9f);
         // Deactivating these on every pass has no further effect after the first pass.
         dylou.SetActive(false);
         yeuxAlex.gameObject.SetActive(false);

         yield return new WaitForSeconds(2.5f);

         interlude.SetActive(false);
         ProjectDreamGeneral.HudVisible(true);
         GestionDialogues.instance.DemarreDialogue(dialogues[i + 1]);
         while (GestionDialogues.instance.RetourneLecture())
         {
            yield return null;
         }
      }

      // The rope breaks: its sprite is hidden and its particle system plays in its place.
      cordeAlex.GetComponent<SpriteRenderer>().enabled = false;
      cordeAlex.GetComponent<ParticleSystem>().Play();
      ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREINTERACTION, vinyle);
      ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, cordeLibere);

      ProjectDreamGeneral.AnimatorAlex().SetFloat("PosesSpeciales", 1.1f);
      StartCoroutine(ProjectDreamGeneral.CameraEnerveGameplay());

      henkeAnimator.SetFloat("PosesSpeciales", 0.2f);
      GestionDialogues.instance.DemarreDialogue(dialogues[18]);
      while (GestionDialogues.instance.RetourneLecture())
      {
         yield return null;
      }
      // After the last dialogue, Alex's collider, Biku's behaviour and every shield poulpatune are
      // enabled. If Biku has not run Start yet, enabling it makes Unity run it; that stores its
      // default tag and speed and begins a stone-throwing phase.
      potenceAlex.enabled = true;
      henkeAnimator.SetFloat("PosesSpeciales", 0.1f);
      bikuComportement.enabled = true;

      // Toutes les entités regardent face au joueur
      ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, ProjectDreamGeneral.AnimatorAlex());
      for (int i = 0; i < poulpatunesActifs.Length; i ++)
      {
         poulpatunesActifs[i].enabled = true;
      }

      // Début du combat
      EngagementCombat();
   }

   // La fin d'un mi-boss donne accès à une fée
   public override IEnumerator FinCombat()
   {      
      // Désactivation boucliers
      for (int i = 0; i < poulpatunesActifs.Length; i ++)
      {
         // Only shields that are still active are told to finish. Those already deactivated at the
         // end of PoulpatuneBiku.EstVaincu are skipped.
         if (poulpatunesActifs[i].gameObject.activeSelf)
         {
            poulpatunesActifs[i].FinCombat();
         }
      }

      // Désactivation poulpatunes narratifs
      for (int i = 0; i < poulpatunes.Length; i ++)
      {
         poulpatunes[i].SetActive(false);
      }

      // Disabling Biku triggers its OnDisable, which stops all of its coroutines, including any
      // stone-throwing phase in progress.
      bikuComportement.enabled = false;
      // CombatEngage is cleared here, before the first yield, so Update does not start FinCombat
      // again on the next frame.
      CombatEngage = false;
      StartCoroutine(BlocageIndetermine());
   
      // Dialogue où Henke arrive derrière Alex
      StartCoroutine(GestionDialogues.instance.Ouverture());
      yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);

      GestionDialogues.instance.DemarreDialogue(dialoguesFin[0]);
      while (GestionDialogues.instance.RetourneLecture())
      {
         yield return null;
      }

      // Changement Musique
      ProjectDreamGeneral.NouvelleMusique(MusiqueApres, 1f);

      // Biku se sauve
      biku.GetComponent<BoxCollider2D>().enabled = false;
      // Biku flees to (0, 36) at speed 20 with its collider off. While it moves, Alex is turned
      // each frame to face it.
      ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, bikuFuite);
      Vector3 destinationTempo = new Vector3(0, 36, 0);
      StartCoroutine(ProjectDreamGeneral.DeplacementDestination(20, destinationTempo, biku.transform));

      while (Vector3.Distance(biku.transform.position, destinationTempo) > 0.1f)
      {
         ProjectDreamGeneral.RegardSprite(ProjectDreamGeneral.TransformAlex().position, biku.transform.position, ProjectDreamGeneral.AnimatorAlex());
         yield return null;
      }
      // Biku is only deactivated here; the object is destroyed at the very end of FinCombat.
      biku.SetActive(false);

      // Alex regarde face à Henke
      ProjectDreamGeneral.RegardSprite(ProjectDreamGeneral.TransformAlex().position, henke.transform.position, ProjectDreamGeneral.AnimatorAlex());
      ProjectDreamGeneral.Alex().InterversionAnimator((int)SceneAlex.Cle);

      // Regarde Henke
      destinationTempo = new Vector3(0, 58, 0);
      // Alex walks to (0, 58), then to (-0.85, 59.7) next to Henke, each at speed 7.5. Each leg
      // waits until Alex is within 0.1 of its target.
      StartCoroutine(ProjectDreamGeneral.DeplacementDestination(7.5f, destinationTempo, ProjectDreamGeneral.TransformAlex()));
      while (!ProjectDreamGeneral.Distance(ProjectDreamGeneral.TransformAlex(), destinationTempo, 0.1f))
      {
         yield return null;
      }

      yield return new WaitForSeconds(0.02f);

      // S'approche de Henke
      destinationTempo = new Vector3(-0.85f, 59.7f, 0);
      StartCoroutine(ProjectDreamGeneral.DeplacementDestination(7.5f, destinationTempo, ProjectDreamGeneral.TransformAlex()));
      while (!ProjectDreamGeneral.Distance(ProjectDreamGeneral.TransformAlex(), destinationTempo, 0.1f))
      {
         yield return null;
      }

      ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Gauche, ProjectDreamGeneral.AnimatorAlex());
    
      yield return new WaitForSeconds(0.2f);

      // Corde sur les yeux vite adressé
      ProjectDreamGeneral.AnimatorAlex().SetFloat("PosesSpeciales", 1.2f);
      yield return new WaitForSeconds(1f);

      // The particle burst starts 0.1 seconds before the sprite is hidden and the release sound
      // plays.
      cordeHenke.GetComponent<ParticleSystem>().Play();
      yield return new WaitForSeconds(0.1f);

      ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, cordeLibere);
      cordeHenke.GetComponent<SpriteRenderer>().enabled = false;

      // Waits until Unity reports the rope object as destroyed. If it is never destroyed, the rest
      // of the ending does not run.
      while (cordeHenke != null)
      {
         yield return null;  
      }
      // Waits for about one frame's duration before the poses are reset.
      yield return new WaitForSeconds(Time.deltaTime);

      ProjectDreamGeneral.AnimatorAlex().SetFloat("PosesSpeciales",0f); 
      ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Droite, henkeAnimator);
      ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Gauche, ProjectDreamGeneral.AnimatorAlex());
      henkeAnimator.SetFloat("PosesSpeciales",0);

      // Dialogue de remerciement 
      StartCoroutine(GestionDialogues.instance.Ouverture());
      yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
      GestionDialogues.instance.DemarreDialogue(dialoguesFin[1]);
      while (GestionDialogues.instance.RetourneLecture())
      {
         yield return null;
      }

      // Regarde Henke
      destinationTempo = new Vector3(-1.2f, 60.5f, 0);
      // Raising the sorting order draws Henke above sprites with a lower order in the same sorting
      // layer while it moves toward Alex.
      henke.GetComponent<SpriteRenderer>().sortingOrder = 2;
      StartCoroutine(ProjectDreamGeneral.DeplacementDestination(2.5f, destinationTempo, henke.transform));
      while (!ProjectDreamGeneral.Distance(henke.transform, destinationTempo, 0.1f))
      {
         yield return null;
      }
      ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Droite, henkeAnimator);
      henkeAnimator.SetFloat("PosesSpeciales", 0.4f);

      // Henke fait un bisou
      ProjectDreamGeneral.AnimatorAlex().SetFloat("PosesSpeciales",1.3f);
      // Henke's kiss refills Alex's hearts to the maximum.
      ProjectDreamGeneral.Alex().Donnees.PointsCoeur = ProjectDreamGeneral.Alex().Donnees.PointsCoeurMax;
      ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, bisou);
      yield return new WaitForSeconds(1.5f);

      henkeAnimator.SetFloat("PosesSpeciales", 0);
      destinationTempo = new Vector3(-1.2f, 58, 0);
      StartCoroutine(ProjectDreamGeneral.DeplacementDestination(5, destinationTempo, henke.transform));
      while (!ProjectDreamGeneral.Distance(henke.transform, destinationTempo, 0.1f))
      {
         yield return null;
      }

      ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, ProjectDreamGeneral.AnimatorAlex());
      henkeAnimator.SetFloat("PosesSpeciales", 0.3f);
      yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
      GestionDialogues.instance.DemarreDialogue(dialoguesFin[2]);
      while (GestionDialogues.instance.RetourneLecture())
      {
         yield return null;
      }
      henkeAnimator.SetFloat("PosesSpeciales", 0);

      // Dérobade de Henke
      ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, henkeAnimator);
      GestionDialogues.instance.DemarreDialogue(dialoguesFin[3]);
      while (GestionDialogues.instance.RetourneLecture())
      {
         yield return null;
      }

      ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, bikuFuite);
      destinationTempo = new Vector3(0, 36, 0);
      // Henke leaves the same way Biku did, to (0, 36) at speed 20, with Alex turning to track it.
      StartCoroutine(ProjectDreamGeneral.DeplacementDestination(20, destinationTempo, henke.transform));
      while (!ProjectDreamGeneral.Distance(henke.transform, destinationTempo, 0.1f))
      {
         ProjectDreamGeneral.RegardSprite(ProjectDreamGeneral.TransformAlex().position, henke.transform.position, ProjectDreamGeneral.AnimatorAlex());
         yield return null;
      }
      henke.SetActive(false);   
      ProjectDreamGeneral.AnimatorAlex().SetFloat("PosesSpeciales",0f); 

      // Biku is destroyed only now, after both escapes, and then ProcedureFin is called.
      Destroy(biku);
      ProcedureFin();
   }

   // Après un mi-boss, la fée en récompense revient à sa position initiale si elle n'est pas capturée
   public override void ProcedureSiVaincu()
   {
      // Runs only when a reward fairy is set. If the Archipel Pacifique world does not verify its
      // ID, the fairy is put back at PositionFee.
      if (FeeGagnee != null)
      {
         int idFee = FeeGagnee.GetComponent<Fee>().RetourneID;
         if (!ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().VerificationFee(idFee))
         {
            FeeGagnee.transform.position = PositionFee;
         }
      }
   }

   /// <summary>
   /// Start runs as a coroutine and waits 0.05 seconds before fetching Biku's behaviour and the two
   /// animators. It then calls Preconfiguration and turns the shield poulpatunes.
   /// </summary>
   private IEnumerator Start()
   {
      yield return new WaitForSeconds(0.05f);
      bikuComportement = GetComponentInChildren<Biku>();
      bikuAnimator = biku.GetComponent<Animator>();
      henkeAnimator = henke.GetComponent<Animator>();
      // Henke starts in pose 0.1, the same value Rencontre returns it to between dialogues.
      henkeAnimator.SetFloat("PosesSpeciales", 0.1f);

      Preconfiguration();

      for (int i = 0; i < 4; i ++)
      {
         ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Droite, poulpatunesActifs[i].GetComponent<Animator>());
      }

      for (int i = 4; i < 8; i ++)
      {
         ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Gauche, poulpatunesActifs[i].GetComponent<Animator>());
      }
   }

   private void Update() 
   {
      // This is an exact equality check. FinCombat starts on the frame Biku's hit count reaches
      // CoupsNecessaires, for example on the sixth hit with the default of 6, and only while the
      // combat is engaged.
      if (CombatEngage && bikuComportement.CoupsRecus == bikuComportement.CoupsNecessaires)
      {
         StartCoroutine(FinCombat());
      }
   }
}
