/*
 * Holds Alex's effect prefabs and sound clips and exposes them through methods that take an array
 * index, so callers choose an effect by number. Sounds go to ProjectDreamGeneral at a fixed volume
 * of 0.5, and effect prefabs are spawned at this object's position. Update moves the hit-particle
 * object every frame to match Alex's facing, so a later JoueParticulesFrappe plays it on the
 * correct side.
 */
using UnityEngine;

public class PlayerBibliotheque : MonoBehaviour
{
    #region Références
    [SerializeField] private GameObject[] particulesChutes;
    [SerializeField] private GameObject[] particulesBonus;
    [SerializeField] private GameObject[] effetMouvements;
    [SerializeField] private GameObject particulesFrappe;
    [SerializeField] private AudioClip[] sonsMouvements;
    [SerializeField] private AudioClip[] sonsChutes;
    [SerializeField] private AudioClip[] sonsDivers;
    [SerializeField] private AudioClip[] jingles;
    private ParticleSystem particulesFrappePS;
    #endregion

    /// <summary>
    /// Left and right mirror each other at x -0.6 and 0.6, and front and back at 0.27 and -0.27,
    /// always 0.1 below the parent; any other direction value leaves the last position in place.
    /// </summary>
    private void PlacementParticulesFrappe()
    {
        switch (ProjectDreamGeneral.Alex().RetourneDirection)
        {
            case (int)Orientations.Devant:
                particulesFrappe.transform.localPosition = new Vector3(0.27f, -0.1f, 0);
                break;
            case (int)Orientations.Gauche:
                particulesFrappe.transform.localPosition = new Vector3(-0.6f, -0.1f, 0);
                break;
            case (int)Orientations.Droite:
                particulesFrappe.transform.localPosition = new Vector3(0.6f, -0.1f, 0);
                break;
            case (int)Orientations.Derriere:
                particulesFrappe.transform.localPosition = new Vector3(-0.27f, -0.1f, 0);
                break;
        }
    }

    #region Particules
    public void JoueParticulesFrappe()
    {
        particulesFrappePS.Play();
    }
    #endregion

    #region Sons
    public void SonMouvements(int son)
    {
        ProjectDreamGeneral.EffetSonore(0.5f, sonsMouvements[son]);
    }
    public void SonChutes(int son)
    {
        ProjectDreamGeneral.EffetSonore(0.5f, sonsChutes[son]);
    }
    public void SonDivers(int son)
    {
        ProjectDreamGeneral.EffetSonore(0.5f, sonsDivers[son]);
    }
    public void Jingle(int jingle)
    {
        ProjectDreamGeneral.Jingle(jingles[jingle], false);
    }
    #endregion

    #region Effets de mouvements visuel
    /// <summary>
    /// Spawned copies are not parented, so they stay where Alex was instead of following him; an
    /// index outside the array throws.
    /// </summary>
    public void ParticulesChute(int effet)
    {
        Instantiate(particulesChutes[effet], transform.position, Quaternion.identity);
    }
    public void ParticulesBonus(int effet)
    {
        Instantiate(particulesBonus[effet], transform.position, Quaternion.identity);
    }
    public void EffetMouvement(int effet)
    {
        Instantiate(effetMouvements[effet], transform.position, Quaternion.identity);
    }
    #endregion


    #region Awake - Update

    private void Awake()
    {
        // particulesFrappe must carry a ParticleSystem, since JoueParticulesFrappe only uses this
        // cached reference.
        particulesFrappePS = particulesFrappe.GetComponent<ParticleSystem>();
    }

    private void Update()
    {
        PlacementParticulesFrappe();
    }
    #endregion
}
