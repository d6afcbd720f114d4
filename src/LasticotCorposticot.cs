using UnityEngine;


/*
---------------------------------------------------
    Projet ProjectDream


    Script qui gère les lasticots convoqués par le caporal corposticot

 ---------------------------------------------------  
 */

public class LasticotCorposticot : MonoBehaviour  
{
    bool actif;



    public bool Actif { get => actif; set => actif = value; }

    [SerializeField] int vague; // Vague à laquelle il apparait
    LasticotSPC lasticotComportement;
    CaporalCorposticotGeneral caporalCorposticot;

    private void Awake()
    {
        caporalCorposticot = GameObject.Find("GroupeOriental").GetComponent<CaporalCorposticotGeneral>();
        lasticotComportement = GetComponent<LasticotSPC>();
        lasticotComportement.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Activation needs all three conditions together; the behaviour is only switched on here
        // and is never switched off.
        if (caporalCorposticot.CombatEngage && vague == caporalCorposticot.Vague && actif)
        {
            lasticotComportement.enabled = true;
        }
    }
    private void OnDestroy()
    {
        // It runs on any destruction, including a scene unload, and each run moves the caporal's
        // wave sequence forward.
        caporalCorposticot.LasticotsCompte++;
    }
}
