using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Mini-boss d'Archipel Pacifique
public class Biku : ConstructeurEnnemi
{
   /// <summary>
   /// Compared against CoupsRecus with == in BikuGeneral.Update, so the fight only ends if the
   /// count lands exactly on this value.
   /// </summary>
   [SerializeField] private int coupsNecessaires = 6; // Nombre de coups avant sa mort
   private bool estFrappe;
   /// <summary>
   /// Latches EstFrappe so one hit runs its reaction once; only RetourSol clears it.
   /// </summary>
   private bool clampFrappe;
   /// <summary>
   /// deplacementPlafond keeps the ceiling coroutines looping; clamp, set by animation events,
   /// freezes Deplacement.
   /// </summary>
   private bool deplacementPlafond, clamp;
   [SerializeField] private bool lancerPierres;
   private int coupsRecus;
   private float memoireVitesse;
   private string tagParDefaut;

   /// <summary>
   /// Swapped onto the object while a hit is processed, so tag-based hit checks ignore Biku until
   /// LancerPierre restores tagParDefaut.
   /// </summary>
   private string tagSiFrappe = "Untagged";
   [SerializeField] private GameObject cailloux;
   [SerializeField] private GameObject ombre;

   [SerializeField] private AudioClip frappe, saut;
   private BikuGeneral bikuGeneral;

   // Positions des cailloux qui tombent du plafond
   private Vector3[] positionAlea =
      {
         new Vector3(-8, 58, 0),
         new Vector3(0, 58, 0),
         new Vector3(8, 58, 0),

         new Vector3(-8, 50, 0),
         new Vector3(0, 50, 0),
         new Vector3(8, 50, 0),

         new Vector3(-8, 42, 0),
         new Vector3(0, 42, 0),
         new Vector3(8, 42, 0)
      };

   public int CoupsRecus {get => coupsRecus;}
   public int CoupsNecessaires {get => coupsNecessaires;}

   // Comportement de sa mort
   public override IEnumerator EstVaincu()
   {
      yield return null;
   }

   /// <summary>
   /// One hit: fast reaction, a counted blow, then either a rock phase or defeat.
   /// </summary>
   private IEnumerator EstFrappe()
   {
      if (!clampFrappe)
      {
         // Réaction au coup donné par Alex
         EffetFrappe();
         clampFrappe = true;
         ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, frappe);
         Animator.SetBool("Blesse", true);
         // Triples speed while fleeing from Alex; LancerPierre restores it from memoireVitesse.
         Velocite *= 3;
         coupsRecus += 1;

         yield return new WaitForSeconds(0.5f);

         // With the default of 6, hits one to five each start a rock phase and the sixth freezes
         // Biku in place.
         if (coupsRecus < coupsNecessaires)
         {
            StartCoroutine(LancerPierre());
         }

         else
         {
            Vaincu = true;
            // Pinning Destination to the current position stops any further walking.
            Destination = transform.position;
            Animator.SetBool("IsMove", false);
         }

         // Runs after the 0.5 s wait, so the hurt pose lasts about that long.
         Animator.SetBool("Blesse", false);
      }
   }

   // Comportement de lancer de pierres
   private IEnumerator LancerPierre()
   {
      // Rétablit le tag par défaut pour qu'Alex puisse à nouveau frapper
      gameObject.tag = tagParDefaut;

      // Undoes the triple speed from EstFrappe; also runs at Start, where the stored speed is
      // already the base value.
      Velocite = memoireVitesse;
      estFrappe = false;

      ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, saut);
      Animator.SetTrigger("Saute");
      yield return new WaitForSeconds(0.35f);

      lancerPierres = true;
      // Without the main collider Biku cannot be hit during the phase, on top of the lancerPierres
      // check in OnTriggerEnter2D.
      ColliderPrincipal.enabled = false;
      deplacementPlafond = true;
      StartCoroutine(DeplacementPlafond()); 

      // La durée en lancer de pierre est plus longue à mesure que Biku se fait frapper
      if (CoupsRecus <= 1)
      {
         yield return new WaitForSeconds(10f);
      }
      else if (CoupsRecus == 2 || CoupsRecus == 3)
      {
         yield return new WaitForSeconds(12.5f);
      }
      else if (CoupsRecus >= 4)
      {
         yield return new WaitForSeconds(15f);
      }

      // Cleared before RetourSol so both ceiling loops exit at their next check.
      deplacementPlafond = false;
      RetourSol();
      // Stops ground movement toward the last ceiling spot; Update retargets Alex on the next
      // frame.
      Destination = transform.position;
      ColliderPrincipal.enabled = true;
      lancerPierres = false;
   }

   /// <summary>
   /// Picks a new ceiling spot from positionAlea every 2.5 s while the phase lasts.
   /// </summary>
   private IEnumerator DeplacementPlafond()
   {
      // Fait pleuvoir des cailloux
      StartCoroutine(ChutePierres());

      while (deplacementPlafond)
      {
         Destination = positionAlea[Random.Range(0, positionAlea.Length)];
         yield return new WaitForSeconds(2.5f);

         if (!deplacementPlafond)
         {
            break;
         }
      }      
   }

   /// <summary>
   /// Drops a rock on Alex's current position; interval 2 s, 1.75 s, then 1.5 s as hits add up.
   /// </summary>
   private IEnumerator ChutePierres()
   {
      while (deplacementPlafond)
      {
         // Le délai entre les cailloux qui tombent diminue avec la réaction des frappes
         if (CoupsRecus <= 1)
         {
            yield return new WaitForSeconds(2f);
         }
         else if (CoupsRecus == 2 || CoupsRecus == 3)
         {
            yield return new WaitForSeconds(1.75f);
         }
         else if (CoupsRecus >= 4)
         {
            yield return new WaitForSeconds(1.5f);
         }


         // Rechecked after the wait so no rock spawns once the phase has ended.
         if (deplacementPlafond)
         {
            Instantiate(cailloux, ProjectDreamGeneral.TransformAlex().position, Quaternion.identity);
         }
      }
   }

   // Déplacement à chaque opportunité
   public override void Deplacement()
   {
      // Moves only while Alex is in the Normal state and no animation has set clamp.
      if (!clamp && ProjectDreamGeneral.Alex().RetourneEtat == PlayerBehavior.Etat.Normal)
      {
         // Se déplace au sol lorsqu'il t'attaque
         if (!lancerPierres)
         {
            if (!ProjectDreamGeneral.Distance(transform, Destination, 0.1f))
            {
               Animator.SetBool("IsMove", true);
               // Uses fixedDeltaTime, so this is expected to be called from a fixed-step update.
               transform.position = Vector3.MoveTowards(transform.position, Destination, Velocite * Time.fixedDeltaTime);
            }

            else{Animator.SetBool("IsMove", false);}
         }

         // Se déplace au plafond durant ses lancers de pierre
         if (deplacementPlafond)
         {
            // Not guarded by lancerPierres, so it also moves Biku whenever deplacementPlafond is
            // set by animation events.
            transform.position = Vector3.MoveTowards(transform.position, Destination, Velocite * Time.fixedDeltaTime);
         }
      }
   } 


   // Retour au sol dans une animation
   public void RetourSol()
   {
      // Clearing both hit flags here is what allows the next hit after a rock phase.
      Animator.SetTrigger("RetourSol");
      estFrappe = false;
      clampFrappe = false;
   }

   //********************************************//
   //************ Animations Evenets ************//
   //******************************************//

   public void ActiveDeplacementPlafond()
   {deplacementPlafond = true;}

   public void DesactiveDeplacementPlafond()
   {deplacementPlafond = false;}

   public void ActiveClamp()
   {clamp = true;}

   public void DesactiveClamp()
   {clamp = false;}

   //**********************************************//
   //*********** Récéption des Collisions *********//
   //********************************************/

   public override void OnTriggerEnter2D(Collider2D collision)
   {
      // Reacts to player strike hitboxes by tag or the ground-charge trigger by name.
      if (collision.gameObject.tag == "PlayerBlow" || collision.gameObject.name == "ChargeSolTrigger")
      {
         // Ignores hits during a reaction, during a rock phase, or while a base-class hit effect
         // runs.
         if (!estFrappe && !lancerPierres && InstanceFrappe == null)
         {
            estFrappe = true;
            gameObject.tag = tagSiFrappe;
            StartCoroutine(EstFrappe());
         }
      }
   }

   public override void Start()
   {
      // Read before any hit changes the tag, so LancerPierre can restore it.
      tagParDefaut = gameObject.tag;
      bikuGeneral = GetComponentInParent<BikuGeneral>();
      memoireVitesse = Velocite;
      Animator = GetComponent<Animator>();
      ColliderPrincipal = GetComponent<BoxCollider2D>(); // Rebounds et confirmation victoire
      Sprite = GetComponent<SpriteRenderer>();
      // The fight opens with a rock phase, not a ground charge.
      StartCoroutine(LancerPierre());
   }

   public override void Update()
   {
      // Si pas en lancé, oriente et réceptionne les coups similairement à un ennemi classique
      if (!Vaincu && !lancerPierres)
      {
         ProjectDreamGeneral.RegardSprite(transform.position, Destination, Animator);
   
         // Comportement du sol
         if (!estFrappe)
         {
            // On the ground Biku charges Alex; after a hit it heads to the opposite side.
            Destination = ProjectDreamGeneral.TransformAlex().position;
         }

         else
         {
            Destination = ProjectDreamGeneral.CalculPositionOpposee(transform.position, ProjectDreamGeneral.TransformAlex().position);
         }
      }

      // Disabling stops Update and, through OnDisable, every coroutine including active rock
      // phases.
      if (ProjectDreamGeneral.Alex().RetourneEtat != PlayerBehavior.Etat.Normal)
      {
         enabled = false;
      }
   }

   private void OnDisable() 
   {
      StopAllCoroutines();  
   }
}
