/*
 * Fires shells from one of three fixed spawn points above the player while the player is inside
 * this object's trigger, and points the camera at a helper object kept 5 units above the player. A
 * looping coroutine checks every cadence seconds whether firing is on, the live shell count is
 * under maximumObus and the player state is Normal. The trigger callbacks switch firing and the
 * camera target on and off. FixedUpdate moves the helper, and Update disables the component once
 * the player leaves the Normal state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CanonsRegiment : MonoBehaviour
{
    #region Variables Serialized
    /// <summary>
    /// Cap on shells counted at once; with the default 3, further shots wait until nombreObus drops
    /// below 3.
    /// </summary>
    [SerializeField] private int maximumObus = 3;
    [SerializeField] private float cadence = 1.5f;
    #endregion

    #region Variables
    /// <summary>
    /// Set by OnTriggerStay2D while the player is inside and cleared by OnTriggerExit2D; TirCanon
    /// reads it on each pass.
    /// </summary>
    private bool tirActive;
    /// <summary>
    /// Raised here when a shell is fired; Missile lowers it through NombreObus when a shell is gone.
    /// </summary>
    private int nombreObus;

    //positionSpawn
    Vector3[] positionSpawn = new Vector3[3] { new Vector3(-1.75f, 66f, 0f),
                                               new Vector3(-0.5f, 66f, 0f),
                                               new Vector3(0.75f, 66f, 0f) };
    #endregion

    #region Serialized    
    [SerializeField] private GameObject obus;
    private GameObject alex, positionnementCamera;
    #endregion

    #region Cibles
    private BoxCollider2D zoneTir;
    #endregion

    #region Audio
    private AudioSource audioSource;
    #endregion

    #region Iendumerators
    IEnumerator TirCanon()
    {
        while(true)
        {
            if (tirActive == true && nombreObus < maximumObus && ProjectDreamGeneral.Alex().RetourneEtat == PlayerBehavior.Etat.Normal)
            {
                audioSource.Play();

                // The lane follows the player's x. For example, x = -2 spawns at -1.75, x = -0.3
                // spawns at -0.5, and x = 0.4 spawns at 0.75.
                if(alex.transform.position.x < -0.75f)
                {
                    Instantiate(obus, positionSpawn[0], Quaternion.identity);
                    nombreObus++;
                }
                else if (alex.transform.position.x > -0.75f && alex.transform.position.x < 0f)
                {
                    Instantiate(obus, positionSpawn[1], Quaternion.identity);
                    nombreObus++;
                }
                else if (alex.transform.position.x > 0f)
                {
                    Instantiate(obus, positionSpawn[2], Quaternion.identity);
                    nombreObus++;
                }
            }
            // The wait runs on every pass whether or not a shell was fired, so conditions are
            // checked once per cadence (1.5 s by default).
            yield return new WaitForSeconds(cadence);
        }
    }
    #endregion

    #region Fonctions
    /// <summary>
    /// The setter does no clamping; any value at or above maximumObus pauses firing until it is
    /// lowered.
    /// </summary>
    public int NombreObus { get => nombreObus; set => nombreObus = value; }

    public int MaximumObus { get => maximumObus; }
    #endregion

    #region Fonctions MonoBehaviour
    void Start()
    {
        zoneTir = GetComponent<BoxCollider2D>();
        audioSource = GetComponent<AudioSource>();
        alex = GameObject.Find("Alex");
        StartCoroutine(TirCanon());
        // The field keeps the object created here, and that object is the one FixedUpdate moves
        // and the trigger hands to the camera.
        positionnementCamera = new GameObject();
        positionnementCamera.name = "PositionementCamera";
        positionnementCamera.tag = "Player";
        Instantiate(positionnementCamera);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Alex")
        {
            // The camera switches to the helper using the speed returned by CameraMemoireVitesse,
            // so the view sits 5 units above the player while in range.
            ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), positionnementCamera.transform);
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Alex")
        {
            tirActive = true;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        // When Camera.main is null, the whole exit is ignored, so tirActive also stays true.
        if (collision.gameObject.name == "Alex" && Camera.main != null)
        {
            tirActive = false;
            ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), ProjectDreamGeneral.TransformAlex());
        }
    }

    void Update()
    {
        if(ProjectDreamGeneral.Alex().RetourneEtat != PlayerBehavior.Etat.Normal)
        {
            // Disabling the component stops Update and FixedUpdate but not the TirCanon coroutine;
            // that loop stops shooting through its own player-state check.
            enabled = false;
        }
    }

    private void FixedUpdate()
    {
        positionnementCamera.transform.position = new Vector3(ProjectDreamGeneral.TransformAlex().position.x,
             ProjectDreamGeneral.TransformAlex().position.y + 5f, 0f);
    }
    #endregion
}
