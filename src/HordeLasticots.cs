using UnityEngine;

public class HordeLasticots : MonoBehaviour // Script de contrôle des lasticots individuelle qui sont invoqué par le script général
{
    bool actif;

    [SerializeField] int vague; // Vague à laquelle il apparait

    LasticotSPC lasticotComportement;
    HordeLasticotsGeneral hordeLasticotsGeneral;
    public bool Actif { get => actif; set => actif = value; }


    private void Awake()
    {
        lasticotComportement = GetComponent<LasticotSPC>();
        lasticotComportement.enabled = false;
        hordeLasticotsGeneral = GetComponentInParent<HordeLasticotsGeneral>();
    }

    // Update is called once per frame
    void Update()
    {
        if (hordeLasticotsGeneral.CombatEngage && vague == hordeLasticotsGeneral.Vague && actif)
        {
            lasticotComportement.enabled = true;
        }
    }
    private void OnDestroy()
    {
        hordeLasticotsGeneral.LasticotsCompte++;
    }
}
