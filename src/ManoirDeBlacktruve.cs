/*
 * Stores this world's seven boolean progress flags, each marked SerializeField so Unity's
 * serializer, including JsonUtility, picks them up. Each flag is exposed through a plain
 * read-write property with no validation, so any caller can set or clear them in any order.
 */
using UnityEngine;

[System.Serializable]
public class ManoirDeBlacktruve : ConstructeurMondes {
    [SerializeField]
    private bool cimetiereSolFissure;
    [SerializeField]
    private bool cabanonReussi;
    [SerializeField]
    private bool daveDejaParle;
    /// <summary>
    /// This flag and DaveDanceFloorAccompli are independent fields, so setting one does not change
    /// the other.
    /// </summary>
    [SerializeField]
    private bool daveDanceFloor;
    [SerializeField]
    private bool daveDanceFloorAccompli;
    [SerializeField]
    private bool punkghostDejaParle;
    [SerializeField]
    private bool punkghostFini;

    public bool CimetiereSolFissure
    {
        get { return cimetiereSolFissure; }
        set { cimetiereSolFissure = value; }
    }
    public bool CabanonReussi
    {
        get { return cabanonReussi; }
        set { cabanonReussi = value; }
    }
    public bool DaveDejaParle
    {
        get { return daveDejaParle; }
        set { daveDejaParle = value; }
    }
    public bool DaveDanceFloor
    {
        get { return daveDanceFloor; }
        set { daveDanceFloor = value; }
    }
    public bool DaveDanceFloorAccompli
    {
        get { return daveDanceFloorAccompli; }
        set { daveDanceFloorAccompli = value; }
    }
    public bool PunkghostDejaParle
    {
        get { return punkghostDejaParle; }
        set { punkghostDejaParle = value; }
    }
    public bool PunkghostFini
    {
        get { return punkghostFini; }
        set { punkghostFini = value; }
    }


}
