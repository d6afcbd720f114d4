/*
 * Shield enemy of the Biku fight. Deplacement moves it toward Destination while it is not
 * defeated, and either a player blow or FinCombat marks it defeated. EstVaincu then throws it
 * upward and sideways for about half a second before deactivating it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoulpatuneBiku : ConstructeurEnnemi
{
   [SerializeField] private bool poulpatuneSpecial;
   [SerializeField] private float valdingueVelocite;

   private BikuGeneral bikuGeneral;

   public override IEnumerator EstVaincu()
   {
      float delaisDisparition, compteDisparition = 0;
      delaisDisparition = 0.5f;

      Vector3 alexPosition, valdingue;

      alexPosition = ProjectDreamGeneral.TransformAlex().position;
      valdingue = new Vector3(transform.position.x, transform.position.y + 3, 0);

      // The enemy is knocked 3 units up and 5 units sideways, away from Alex; a special poulpatune
      // always goes to the right. For example, a poulpatune at x = 2 with Alex at x = 3 gets a
      // target x of -3.
      if (!poulpatuneSpecial)
      {
         if (alexPosition.x > valdingue.x)
         {
            valdingue.x -= 5;
         }

         else
         {
            valdingue.x += 5;
         }
      }

      else
      {
         valdingue.x += 5;
      }

      Animator.SetBool("Vaincu", true);

      while (compteDisparition < delaisDisparition)
      {
         transform.position = Vector3.MoveTowards(transform.position, valdingue, valdingueVelocite * Time.deltaTime);
         compteDisparition += Time.deltaTime;
         // Each step waits roughly one frame and adds deltaTime to the counter, so the flight ends
         // after about 0.5 seconds of accumulated time.
         yield return new WaitForSeconds(Time.deltaTime);
      }
      
      gameObject.SetActive(false);
   }

   // Prépare la position ou la frappe affectera le moins les PNJ de Charge monde
   private void Awake() 
   {
      PositionParDefaut = transform.position;
   }
   
   public override void Deplacement()
   {
      if (!Vaincu)
      {
         if (transform.position != Destination)
         {
            Animator.SetBool("IsMove", true);
            transform.position = Vector3.MoveTowards(transform.position, Destination, Velocite * Time.fixedDeltaTime);
         }

         else
         {
            Animator.SetBool("IsMove", false);
         }
      }
   }

   public void FinCombat()
   {
      Vaincu = true;
   }
   
   public override void OnTriggerEnter2D(Collider2D collision) 
   {
      if (collision.gameObject.tag == "PlayerBlow" || collision.gameObject.name == "ChargeSolTrigger")
      {
         // Unlike Biku, there is no hit counter: a single blow marks it defeated.
         if (InstanceFrappe == null)
         {
            EffetFrappe();
            Vaincu = true;
         }
      }
   }
}
