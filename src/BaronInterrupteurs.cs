/*
 * Pressing this switch marks it pressed and adds one to the baron's pressed-switch counter.
 */
using UnityEngine;

public class BaronInterrupteurs : ConstructeurInterrupteur
{
    [SerializeField]private BaronVonBlacktruve baron;
    public override void Effet()
    {
        DejaEnfonce = true;
        baron.InterrupteursCompte ++;
    }
}
