/*
 * Cannon worked by a switch. Effect plays a sound, spawns the muzzle effect and a ball at
 * positionTir, and aims the ball at destinationBoulet. Both are world points, not offsets from the
 * cannon.
 */
using System.Collections;
using UnityEngine;

public class CapitalBounCanon : ConstructeurInterrupteur
{
    [SerializeField]
    private Vector3 positionTir,
        destinationBoulet;

    [SerializeField]
    private GameObject effetTir,
        bouletCanon;

    private GameObject instanceBoulet;

    [SerializeField]
    private AudioClip sonTir;

    [SerializeField]
    private float tempsRecharge = 3f;

    private IEnumerator DelaisRecharger()
    {
        // DejaEnfonce stays true through the reload plus the 0.5 s after the Retour trigger.
        DejaEnfonce = true;
        yield return new WaitForSeconds(tempsRecharge);
        Animator.SetTrigger("Retour");
        yield return new WaitForSeconds(0.5f);
        DejaEnfonce = false;
    }

    public override void Effet()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, sonTir);
        Instantiate(effetTir, positionTir, Quaternion.identity);
        instanceBoulet = Instantiate(bouletCanon, positionTir, Quaternion.identity);
        instanceBoulet.GetComponent<CapitalBounBoulet>().Destination = destinationBoulet;
        // The reload starts right after the shot, so firing again waits until DejaEnfonce is
        // cleared.
        StartCoroutine(DelaisRecharger());
        
    }
}
