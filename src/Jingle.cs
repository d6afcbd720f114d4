/*
 * A jingle that mutes the scene music while its own AudioSource plays. Afterwards it can swap the
 * scene clip, restarts the music from volume 0, and fades it up if RepriseFondue is set. Finally
 * it clears JingleEnCours and destroys itself.
 */
using System.Collections;
using UnityEngine;

public class Jingle : MonoBehaviour
{
    private bool repriseFondue = false;
    private bool nouvelleMusiqueBool = false;
    private AudioClip nouvelleMusique;

    public bool RepriseFondue
    {
        get { return repriseFondue; }
        set { repriseFondue = value;}
    }

    public AudioClip NouvelleMusique
    {
        get { return nouvelleMusique; }
        // Setting the clip also raises the flag, so assigning null still counts as a change and
        // clears the scene clip.
        set {nouvelleMusiqueBool = true; nouvelleMusique = value; }
    }

    IEnumerator Start()
    {
        AudioSource audioSourceScene = ProjectDreamGeneral.SceneActive.AudioSource();

        AudioSource audioSource = GetComponent<AudioSource>();

        // The 0.2 second delay comes before the first isPlaying check.
        yield return new WaitForSeconds(0.2f);

        // Attend la fin du jingle
        while (audioSource.isPlaying)
        {
            audioSourceScene.mute = true;
            yield return new WaitForSeconds(Time.deltaTime);
        }

        // Change de musique
        if (nouvelleMusiqueBool)
        {
            if (nouvelleMusique != null)
            {
                audioSourceScene.clip = nouvelleMusique;
            }
            else
            {
                audioSourceScene.clip = null;
            }
        }

        // Restarting at volume 0 means that without RepriseFondue, the volume jumps straight to 1
        // below.
        audioSourceScene.volume = 0;
        audioSourceScene.mute = false;

        audioSourceScene.Play();

        // Si la musique du jeu doit recommencer au vieu niveau qu'avant
        if (repriseFondue == true)
        {
             // Remonte progressivement le volume
            while (audioSourceScene.volume < 1)
            {
                // Adding deltaTime each frame brings the volume from 0 to 1 in about one second.
                audioSourceScene.volume += Time.deltaTime;
                yield return new WaitForSeconds(Time.deltaTime);
            }
        }

        audioSourceScene.volume = 1;
        ProjectDreamGeneral.JingleEnCours = false;

        Destroy(this.gameObject);
    }
}
