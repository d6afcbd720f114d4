/*
 * Destroys its own GameObject 1.5 seconds after Start begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnnemiParticuleAutoDestroy : MonoBehaviour
{
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1.5f);

        Destroy(gameObject);
    }
}
