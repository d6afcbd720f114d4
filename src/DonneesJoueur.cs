/*
 * Holds the save data for game progress and the system preferences as classes that Unity's
 * JsonUtility can serialize. Mondes groups one object per world, one unlock flag per destination
 * and per door, and sums candies and fairies across all eight worlds when asked.
 * PreferencesSysteme keeps display and audio settings. Each of its Etablie methods stores a value,
 * applies it to the engine where one applies, then rewrites the whole object to a JSON file.
 * ChargementPreference reads that file back into the GameManager. Only public or [SerializeField]
 * fields are written, and the field names become the JSON keys.
 */
using UnityEngine;
using System;
using System.IO;

#region Données des Collectables

#region MontagneVerte
/// <summary>
/// Adds two completion flags to the data it inherits. The properties pass values straight through
/// with no checks.
/// </summary>
[System.Serializable]
public class MontagneVerte : ConstructeurMondes
{
    [SerializeField] bool mineCartTermine = false;
    [SerializeField] bool canonsRegiment = false;

    public bool MineCartTermine
    {
        get
        {
            return mineCartTermine;
        }
        set
        {
            mineCartTermine = value;
        }
    }

    public bool CanonRegiment
    {
        get
        {
            return canonsRegiment;
        }
        set
        {
            canonsRegiment = value;
        }
    }
}
#endregion

#region ParkisLand
/// <summary>
/// Declares no fields of its own, so only what ConstructeurMondes declares is serialized for this
/// world.
/// </summary>
[System.Serializable]
public class ParkisLand : ConstructeurMondes
{
}
#endregion

#region Mondes
/// <summary>
/// Root of the progress data. The world objects are reference-typed fields, so the world getters
/// below hand out live objects: editing a returned world changes this Mondes directly.
/// </summary>
[System.Serializable]
public class Mondes
{
    [SerializeField] bool tutoFini = false; 
    #region TotalCollectables
    /// <summary>
    /// totalBonbons and totalFees are caches that only TotalBonbons() and TotalFees() update. They
    /// are serialized, so a save holds the last computed sum and not necessarily the current one.
    /// </summary>
    [SerializeField] int totalBonbons = 0;
    [SerializeField] int totalFees = 0;
    [SerializeField] int tempsHub = 0;
    #endregion

    #region Donnees
    /// <summary>
    /// These are const, so they are static and never appear in the JSON. NOMBREMONDES matches the
    /// eight world fields declared below.
    /// </summary>
    private const int COLLECTABLELOCALMAX = 4;
    private const int BONBONSMAX = 100;
    private const int FEESMAX = 9;
    private const int NOMBREMONDES = 8;
    /// <summary>
    /// These fields are private and lack [SerializeField], so JsonUtility skips them. They stay 0
    /// after a load until a caller sets them through TotalBonbonMax and TotalFeesMax.
    /// </summary>
    int totalBonbonsMax;
    int totalFeesMax;
    #endregion

    #region Mondes

    /// <summary>
    /// TotalBonbons and TotalFees read all eight of these fields, so each must be non-null before
    /// either method is called.
    /// </summary>
    [SerializeField] MontagneVerte montagneVerte;
    [SerializeField] ArchipelPacifique archipelPacifique;
    [SerializeField] ManoirDeBlacktruve manoirDeBlacktruve;
    [SerializeField] DesertToupouri desertToupouri;
    [SerializeField] AlpesBlanches alpesBlanches;
    [SerializeField] BoisPome boisPome;
    [SerializeField] CustinesToysFactor custinesToysFactor;
    [SerializeField] ParkisLand parkisLand;
    #endregion

    #region Destinations
    /// <summary>
    /// All destinations start locked. Nothing in this class ties a destination flag to a door flag,
    /// so callers must set each one themselves.
    /// </summary>
    [SerializeField] bool archipelPacifiqueOuvert = false;
    [SerializeField] bool manoirDeBlacktruveOuvert = false; 
    [SerializeField] bool desertToupouriOuvert = false; 
    [SerializeField] bool alpesBlancheOuvert = false;
    [SerializeField] bool boisPomeOuvert = false; 
    [SerializeField] bool custinesToysFactorOuvert = false;
    [SerializeField] bool parkisLandOuvert = false;

    public bool ArchipelPacifiqueOuvert
    {
        get
        {
            return archipelPacifiqueOuvert;
        }
        set
        {
            archipelPacifiqueOuvert = value;
        }
    }
    public bool ManoirDeBlacktruveOuvert
    {
        get
        {
            return manoirDeBlacktruveOuvert;
        }
        set
        {
            manoirDeBlacktruveOuvert = value;
        }
    }
    public bool DesertToupouriOuvert
    {
        get
        {
            return desertToupouriOuvert;
        }
        set
        {
            desertToupouriOuvert = value;
        }
    }
    /// <summary>
    /// The backing field is spelled alpesBlancheOuvert, without the s, and that spelling is the key
    /// stored in the JSON. Renaming the field would stop old saves from restoring this flag.
    /// </summary>
    public bool AlpesBlanchesOuvert
    {
        get
        {
            return alpesBlancheOuvert;
        }
        set
        {
            alpesBlancheOuvert = value;
        }
    }
    public bool BoisPomeOuvert
    {
        get
        {
            return boisPomeOuvert;
        }
        set
        {
            boisPomeOuvert = value;
        }
    }
    public bool CustinesToysFactorOuvert
    {
        get
        {
            return custinesToysFactorOuvert;
        }
        set
        {
            custinesToysFactorOuvert = value;
        }
    }
    public bool ParkisLandOuvert
    {
        get
        {
            return parkisLandOuvert;
        }
        set
        {
            parkisLandOuvert = value;
        }
    }

    public bool TutoFini
    {
        get
        {
            return tutoFini;
        }
        set
        {
            tutoFini = value;
        }
    }
    #endregion

    #region Portes
    /// <summary>
    /// Door flags all start closed and change only through the properties below.
    /// </summary>
    [SerializeField] bool silopOuvert = false; 
    [SerializeField] bool porteMVAP = false; 
    [SerializeField] bool porteAPMB = false; 
    [SerializeField] bool porteMBDT = false; 
    [SerializeField] bool porteDTAB = false; 
    [SerializeField] bool porteABBP = false; 
    [SerializeField] bool porteBPCTF = false; 
    [SerializeField] bool porteCTFPL = false; 
    [SerializeField] bool portePLSL = false;

    public bool SilopOuvert
    {
        get
        {
            return silopOuvert;
        }
        set
        {
            silopOuvert = value;
        }
    }

    public bool PorteMVAP
    {
        get
        {
            return porteMVAP;
        }
        set
        {
            porteMVAP = value;
        }
    }

    public bool PorteAPMB
    {
        get
        {
            return porteAPMB;
        }
        set
        {
            porteAPMB = value;
        }
    }

    public bool PorteMBDT
    {
        get
        {
            return porteMBDT;
        }
        set
        {
            porteMBDT = value;
        }
    }

    public bool PorteDTAB
    {
        get
        {
            return porteDTAB;
        }
        set
        {
            porteDTAB = value;
        }
    }

    public bool PorteABBP
    {
        get
        {
            return porteABBP;
        }
        set
        {
            porteABBP = value;
        }
    }

    public bool PorteBPCTF
    {
        get
        {
            return porteBPCTF;
        }
        set
        {
            porteBPCTF = value;
        }
    }

    public bool PorteCTFPL
    {
        get
        {
            return porteCTFPL;
        }
        set
        {
            porteCTFPL = value;
        }
    }

    public bool PortePLSL
    {
        get
        {
            return portePLSL;
        }
        set
        {
            portePLSL = value;
        }
    }
    #endregion

    #region FonctionsSommesCollectables
    /// <summary>
    /// Adds NbBonbon from the eight worlds in a fixed order, then caches and returns the sum. For
    /// example, counts 12, 5 and 0 in the first three worlds and none elsewhere give 17.
    /// </summary>
    public int TotalBonbons()
    {
        totalBonbons = montagneVerte.NbBonbon + archipelPacifique.NbBonbon + manoirDeBlacktruve.NbBonbon + desertToupouri.NbBonbon + alpesBlanches.NbBonbon +
            boisPome.NbBonbon + custinesToysFactor.NbBonbon + parkisLand.NbBonbon;
        return totalBonbons;
    }
    /// <summary>
    /// Works the same way as TotalBonbons, using NbFees.
    /// </summary>
    public int TotalFees()
    {
        totalFees = montagneVerte.NbFees + archipelPacifique.NbFees + manoirDeBlacktruve.NbFees + desertToupouri.NbFees + alpesBlanches.NbFees +
            boisPome.NbFees + custinesToysFactor.NbFees + parkisLand.NbFees;
        return totalFees;
    }
    #endregion

    #region Fonctions retour variables
    /// <summary>
    /// Returns the fixed constants. Nothing here derives TotalBonbonMax or TotalFeesMax from them.
    /// </summary>
    public int BonbonsMax()
    {
        return BONBONSMAX;
    }
    public int FeesMax()
    {
        return FEESMAX;
    }
    public int CollectablesLocauxMax()
    {
        return COLLECTABLELOCALMAX;
    }

    /// <summary>
    /// Read-only. A loaded file's numeroVersion replaces the default, because the field is
    /// serialized.
    /// </summary>
    public int NumeroVersion
    {
        get
        {
            return numeroVersion;
        }
    }

    public int NombreMonde()
    {
        return NOMBREMONDES;
    }

    public int TotalBonbonMax
    {
        get
        {
            return totalBonbonsMax;
        }
        set
        {
            totalBonbonsMax = value;
        }
    }

    public int TotalFeesMax
    {
        get
        {
            return totalFeesMax;
        }
        set
        {
            totalFeesMax = value;
        }
    }

    /// <summary>
    /// Stored as a plain int. No unit or range is enforced.
    /// </summary>
    public int TempsHub
    {
        get
        {
            return tempsHub;
        }
        set
        {
            tempsHub = value;
        }
    }
    #endregion

    #region Retour Mondes
    /// <summary>
    /// Each getter returns the stored reference, not a copy.
    /// </summary>
    public MontagneVerte MontagneVerte()
    {
        return montagneVerte;
    }
    public ArchipelPacifique ArchipelPacifique()
    {
        return archipelPacifique;
    }
    
    public ManoirDeBlacktruve ManoirDeBlacktruve()
    {
        return manoirDeBlacktruve;
    }
    public DesertToupouri DesertToupouri()
    {
        return desertToupouri;
    }
    
    public AlpesBlanches AlpesBlanches()
    {
        return alpesBlanches;
    }
    public BoisPome BoisPome()
    {
        return boisPome;
    }
    
    public CustinesToysFactor CustinesToysFactor()
    {
        return custinesToysFactor;
    }
    
    public ParkisLand ParkisLand()
    {
        return parkisLand;
    }
    #endregion

    #region NumeroVersion
    /// <summary>
    /// Defaults to 2 for new data. Because it is serialized, a loaded save keeps whatever number it
    /// was written with.
    /// </summary>
    [SerializeField] int numeroVersion = 2;
    #endregion

}
#endregion
#endregion

#region Système
/// <summary>
/// Display and audio settings that persist to Saves/PreferencesSysteme.json under
/// Application.persistentDataPath.
/// </summary>
[System.Serializable]
public class PreferencesSysteme
{
    #region Fonctions pour etablire options systèmes
    /// <summary>
    /// Applies the new resolution together with the stored fullscreen mode, so changing resolution
    /// keeps the current mode. Each call rewrites the file.
    /// </summary>
    public void EtablieResolution(Vector2Int resolutionChoisie)
    {
        resolution = resolutionChoisie;
        Screen.SetResolution(resolutionChoisie.x, resolutionChoisie.y, pleinEcran);
        SauvegardePreferences();
    }

    /// <summary>
    /// Screen.fullScreen switches only the mode. The stored resolution is left as it is.
    /// </summary>
    public void EtabliePleinEcran(bool pleinEcranChoisi)
    {
        pleinEcran = pleinEcranChoisi;
        Screen.fullScreen = pleinEcranChoisi;
        SauvegardePreferences();
    }

    /// <summary>
    /// Unity ignores targetFrameRate on desktop while VSync is enabled in QualitySettings.
    /// </summary>
    public void EtablieFPS(int fpsChoisi)
    {
        fps = fpsChoisi;
        Application.targetFrameRate = fpsChoisi;
        SauvegardePreferences();
    }

    /// <summary>
    /// Clamps to the range 0 to 1, so 1.4 becomes 1 and -0.2 becomes 0. The volume is only stored
    /// and saved here and is not sent to any audio source.
    /// </summary>
    public void EtablieVolumeBGM(float volumeChoisi)
    {
        volumeBGM = volumeChoisi;
        volumeBGM = Mathf.Clamp01(volumeBGM);
        SauvegardePreferences();
    }

    public void EtablieVolumeSE(float volumeChoisi)
    {
        volumeSE = volumeChoisi;
        volumeSE = Mathf.Clamp01(volumeSE);
        SauvegardePreferences();
    }
    #endregion

    #region Sauvegarde Préférences
    /// <summary>
    /// Creates the Saves folder if it is missing, then overwrites the file with pretty-printed JSON
    /// of this instance. An IO error surfaces as an exception in whichever Etablie method called
    /// this.
    /// </summary>
    public void SauvegardePreferences()
    {
        string dossierSauvegarde = Application.persistentDataPath + "/Saves";
        if (!Directory.Exists(dossierSauvegarde)) { Directory.CreateDirectory(dossierSauvegarde); }

        string donnees = JsonUtility.ToJson(this, prettyPrint: true);
        File.WriteAllText(dossierSauvegarde + "/PreferencesSysteme.json", donnees);
        // Passing a tuple prints "(path, json)", so the log shows the file's full contents as well
        // as its path.
        Debug.Log("Dossier sauvegarde: " + (dossierSauvegarde + "/PreferencesSysteme.json", donnees));
    }
    
    /// <summary>
    /// When the file exists, this builds a new instance from it and does not touch this one. Only
    /// resolution, fullscreen and FPS are applied to the engine; the volumes are not. When the file
    /// is missing, the current values are written out as the first save. Malformed JSON makes
    /// FromJson throw before anything is applied.
    /// </summary>
    public void ChargementPreference()
    {
        // It must match the path SauvegardePreferences writes.
        string cheminPreferences = Application.persistentDataPath + "/Saves/PreferencesSysteme.json";

        if (File.Exists(cheminPreferences))
        {
            string donnees = File.ReadAllText(cheminPreferences);

            // Replaces the GameManager's instance, so any reference to the old object held
            // elsewhere keeps the old values.
            ProjectDreamGeneral.GameManager().RetournePreferencesSysteme = JsonUtility.FromJson<PreferencesSysteme>(donnees);
            Screen.SetResolution(ProjectDreamGeneral.GameManager().RetournePreferencesSysteme.Resolution.x,
            ProjectDreamGeneral.GameManager().RetournePreferencesSysteme.Resolution.y,
            ProjectDreamGeneral.GameManager().RetournePreferencesSysteme.PleinEcran);
            Application.targetFrameRate = ProjectDreamGeneral.GameManager().RetournePreferencesSysteme.FPS;
        }
        else
        {
            SauvegardePreferences();
        }
    }
    #endregion

    #region Fonctions pour retour préférences
    /// <summary>
    /// These setters change only the field. They neither apply the value to the engine nor save,
    /// and the volume setters do not clamp.
    /// </summary>
    public bool PleinEcran
    {
        get
        {
            return pleinEcran;
        }
        set
        {
            pleinEcran = value;
        }
    }

    public int FPS
    {
        get
        {
            return fps;
        }
        set
        {
            fps = value;
        }
    }

    public float VolumeBGM
    {
        get
        {
            return volumeBGM;
        }
        set
        {
            volumeBGM = value;
        }
    }

    public float VolumeSE
    {
        get
        {
            return volumeSE;
        }
        set
        {
            volumeSE = value;
        }
    }

    public Vector2Int Resolution
    {
        get
        {
            return resolution;
        }
        set
        {
            resolution = value;
        }
    }
    #endregion

    #region VARIABLES
    /// <summary>
    /// Defaults used until a file exists: fullscreen, 60 FPS, effects volume 0.3, music volume 1
    /// and 1366x768. The first ChargementPreference without a file saves these values.
    /// </summary>
    [SerializeField] bool pleinEcran = true;
    [SerializeField] int fps = 60;
    [SerializeField] float volumeSE = 0.3f;
    [SerializeField] float volumeBGM = 1f;
    [SerializeField] Vector2Int resolution = new Vector2Int(1366, 768);
    #endregion
}
#endregion
