/*
 * Serializable per-world progress record. It holds flags for the visit, the local quest, the
 * mini-bosses and the boss, boolean lists indexed by id, and counters and a time value. Each
 * Verification or VerifSceneVisite method reads a list entry, and each Compte, ActiveTeleport or
 * SceneVisite method sets one to true. Nothing here sets an entry back to false or resizes a list,
 * so each list's serialized length fixes its valid ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public abstract class ConstructeurMondes
{
    [SerializeField]
    private bool premiereVisite;
    [SerializeField]
    private bool queteCollectablesLocaux;
    [SerializeField]
    private bool queteCollectablesLocauxFinie;
    [SerializeField]
    private bool mondeTermine;
    [SerializeField]
    private bool miniBoss1Vaincu;
    [SerializeField]
    private bool miniBoss2Vaincu;
    [SerializeField]
    private bool bossPorteOuverte;
    [SerializeField]
    private bool bossVaincu;
    /// <summary>
    /// Each index is an id; an id below zero or at Count or above throws
    /// ArgumentOutOfRangeException, both when reading and when setting.
    /// </summary>
    [SerializeField]
    private List<bool> sceneVisite;
    [SerializeField]
    private List<bool> teleportation;
    [SerializeField]
    private List<bool> collectablesLocauxRecuperes;
    [SerializeField]
    private List<bool> feesRecuperee;
    [SerializeField]
    private List<bool> bonbonsRecuperes;
    /// <summary>
    /// The counters are separate from the lists: CompteBonbon, CompteFee and CompteCollectableLocal
    /// do not change nbBonbon, nbFees or nbCollectablesLocaux, so callers must update both.
    /// </summary>
    [SerializeField]
    private int nbBonbon;
    [SerializeField]
    private int nbFees;
    [SerializeField]
    private int nbCollectablesLocaux;
    [SerializeField]
    private int tempsMonde;

    public bool PremiereVisite
    {
        get { return premiereVisite; }
        set { premiereVisite = value; }
    }

    public bool QueteCollectablesLocaux
    {
        get { return queteCollectablesLocaux; }
        set { queteCollectablesLocaux = value; }
    }

    public bool QueteCollectablesLocauxFinie
    {
        get { return queteCollectablesLocauxFinie; }
        set { queteCollectablesLocauxFinie = value; }
    }

    public bool MondeTermine
    {
        get { return mondeTermine; }
        set { mondeTermine = value; }
    }

    public bool MiniBoss1Vaincu
    {
        get { return miniBoss1Vaincu; }
        set { miniBoss1Vaincu = value; }
    }

    public bool MiniBoss2Vaincu
    {
        get { return miniBoss2Vaincu; }
        set { miniBoss2Vaincu = value; }
    }

    public bool BossPorteOuverte
    {
        get { return bossPorteOuverte; }
        set { bossPorteOuverte = value; }
    }

    public bool BossVaincu
    {
        get { return bossVaincu; }
        set { bossVaincu = value; }
    }

    public bool VerificationTeleport(int idBool)
    {
        return teleportation[idBool];
    }

    public void ActiveTeleport(int idBool)
    {
        teleportation[idBool] = true;
    }

    public bool VerifSceneVisite(int idBool)
    {
        return sceneVisite[idBool];
    }

    public void SceneVisite(int idBool)
    {
        sceneVisite[idBool] = true;
    }

    public bool VerificationCollectableLocal(int idBool)
    {
        return collectablesLocauxRecuperes[idBool];
    }

    public void CompteCollectableLocal(int idBool)
    {
        // Setting an entry that is already true changes nothing, so a repeated pickup leaves the
        // list as it was; only the separate counter could still change.
        collectablesLocauxRecuperes[idBool] = true;
    }

    public bool VerificationBonbon(int idBool)
    {
        return bonbonsRecuperes[idBool];
    }

    public void CompteBonbon(int idBool)
    {
        bonbonsRecuperes[idBool] = true;
    }

    public bool VerificationFee(int idBool)
    {
        return feesRecuperee[idBool];
    }

    public void CompteFee(int idBool)
    {
        feesRecuperee[idBool] = true;
    }

    public int NbBonbon
    {
        get { return nbBonbon; }
        set { nbBonbon = value; }
    }

    public int NbFees
    {
        get { return nbFees; }
        set { nbFees = value; }
    }

    public int NbCollectablesLocaux
    {
        get { return nbCollectablesLocaux; }
        set { nbCollectablesLocaux = value; }
    }

    /// <summary>
    /// Returns the number of teleport ids, so valid arguments to VerificationTeleport run from 0 to
    /// this value minus 1.
    /// </summary>
    public int NombreDallesTeleport()
    {
        return teleportation.Count;
    }

    /// <summary>
    /// Returns the number of scene ids, which bounds the ids for VerifSceneVisite and SceneVisite
    /// the same way.
    /// </summary>
    public int NombreScenesMonde()
    {
        return sceneVisite.Count;
    }

    public int TempsMonde
    {
        get { return tempsMonde; }
        set { tempsMonde = value; }
    }
}
