/*
 * Stores this world's boolean progress flags and integer counters, each marked SerializeField so
 * Unity's serializer, including JsonUtility, can write and read them. Most values are plain
 * read-write properties with no validation, so any caller can set or clear them in any order. Two
 * two-entry switch arrays differ: they are read through the VerifInterrupteurs methods and can
 * only be set to true through InterrupteursPasserelleEst and InterrupteursTempleBiku, never
 * cleared by this class. The step counters next to them are ordinary properties and are not
 * updated when a switch is set.
 */
using UnityEngine;

[System.Serializable]
public class ArchipelPacifique : ConstructeurMondes {
    [SerializeField]
    private bool cageJungleSudOuverte;
    [SerializeField]
    private bool plateformeMobileJungleSud;
    [SerializeField]
    private bool fuiteVolcanTrosho;
    [SerializeField]
    private bool fuiteVolcanTroshoReussie;
    [SerializeField]
    private bool feeVolcanSauvee;
    [SerializeField]
    private bool monsieurMartinDejaParle;
    [SerializeField]
    private bool monsieurMartinMissionReussie;
    [SerializeField]
    private bool plongeeSousMarine;
    [SerializeField]
    private bool blackEyeSolFissure;
    [SerializeField]
    private bool[] interrupteursPasserelleEst = new bool[2];
    [SerializeField]
    private int etapesInterrupteurPasserelleEst;
    [SerializeField]
    private bool[] interrupteursTempleBiku = new bool[2];
    [SerializeField]
    private int etapesInterrupteurTempleBiku;
    [SerializeField]
    private int tresorsRecuperes;
    /// <summary>
    /// Reads the entry directly with no bounds check.
    /// </summary>
    public bool VerifInterrupteursPasserelleEst(int id) {
        return interrupteursPasserelleEst[id];
    }
    public bool VerifInterrupteursTempleBiku(int id)
    {
        return interrupteursTempleBiku[id];
    }

    public bool CageJungleSudOuverte
    {
        get { return cageJungleSudOuverte; }
        set { cageJungleSudOuverte= value; }
    }
    public bool PlateformeMobileJungleSud
    {
        get { return plateformeMobileJungleSud; }
        set { plateformeMobileJungleSud = value; }
    }
    public bool FuiteVolcanTroshoReussie
    {
        get { return fuiteVolcanTroshoReussie; }
        set { fuiteVolcanTroshoReussie = value; }
    }
    public bool FuiteVolcanTrosho
    {
        get { return fuiteVolcanTrosho; }
        set { fuiteVolcanTrosho = value; }
    }
    public bool FeeVolcanSauvee
    {
        get { return feeVolcanSauvee; }
        set { feeVolcanSauvee = value; }
    }
    public bool MonsieurMartinDejaParle
    {
        get { return monsieurMartinDejaParle; }
        set { monsieurMartinDejaParle = value; }
    }
    public bool MonsieurMartinMissionReussie
    {
        get { return monsieurMartinMissionReussie; }
        set { monsieurMartinMissionReussie = value; }
    }
    public bool PlongeeSousMarine
    {
        get { return plongeeSousMarine; }
        set { plongeeSousMarine = value; }
    }
    public bool BlackEyeSolFissure
    {
        get { return blackEyeSolFissure; }
        set { blackEyeSolFissure = value; }
    }
    public int EtapesInterrupteurPasserelleEst
    {
        get { return etapesInterrupteurPasserelleEst; }
        set { etapesInterrupteurPasserelleEst = value; }
    }
    public int EtapesInterrupteurTempleBiku
    {
        get { return etapesInterrupteurTempleBiku; }
        set { etapesInterrupteurTempleBiku = value; }
    }
    public int TresorsRecuperes
    {
        get { return tresorsRecuperes; }
        set { tresorsRecuperes = value; }
    }
    /// <summary>
    /// Sets only the one switch to true; calling it again with the same id changes nothing.
    /// </summary>
    public void InterrupteursPasserelleEst(int id)
    {
        interrupteursPasserelleEst[id] = true;
    }
    /// <summary>
    /// Like InterrupteursPasserelleEst, this can only set the entry to true and never resets it.
    /// </summary>
    public void InterrupteursTempleBiku(int id)
    {
        interrupteursTempleBiku[id] = true;

    }
}
