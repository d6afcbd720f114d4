/*
 * Waits 0.2 seconds, polls each frame until its AudioSource stops playing, then destroys its
 * object.
 */
using System.Collections;
using UnityEngine;

public class EffetSonore : MonoBehaviour
{
    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.2f);

        AudioSource audioSource = GetComponent<AudioSource>();

        while (audioSource.isPlaying)
        {
            yield return null;
        }

        Destroy(gameObject);
    }
}
