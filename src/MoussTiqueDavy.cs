/*
 * Keeps a Davy-fight mosquito's behaviour off until the fight is engaged, its wave is current and
 * it has been armed. When the mosquito is destroyed, it adds to DavyGeneral's defeated count.
 */
using UnityEngine;

public class MoussTiqueDavy : MonoBehaviour
{
    [SerializeField]private int vague;
    private bool actif;
    private MoussTiqueSPC moussTiqueComportement;
    private DavyGeneral davy;
    public bool Actif { get => actif; set => actif = value; }
    private void Awake()
    {
        davy = GetComponentInParent<DavyGeneral>();
        moussTiqueComportement = GetComponent<MoussTiqueSPC>();
        moussTiqueComportement.enabled = false;
    }
    private void Update()
    {
        // This sets enabled and never clears it, so the behaviour stays on once activated.
        if(davy.CombatEngage && vague == davy.Vague && actif)
        {
            moussTiqueComportement.enabled = true;
        }
    }
    private void OnDestroy()
    {
        // This increment drives DavyGeneral's wave progression.
        davy.MousTiqueCompte++;
    }
}
