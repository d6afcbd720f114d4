using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
---------------------------------------------------
    Projet ProjectDream


    Script qui gère les comportements du missile

 ---------------------------------------------------  
 */
public class Missile : MonoBehaviour // Script gérant le missile
{
    CanonsRegiment canon; // Référence du gérant des canons
    [SerializeField] float vitesse = 12.5f; // Vitesse du missile 
    [SerializeField] GameObject explosion; // Zone où apparait la collision du missile


    /// <summary>
    /// The explosion appears at once and the missile is destroyed 0.05 s later.
    /// </summary>
    IEnumerator CollisionAlex()
    {
        Instantiate(explosion, transform.position, Quaternion.identity); // On instancie une explosion
        yield return new WaitForSeconds(0.05f);
        Destroy(gameObject); // On détruit le missile
    }

    // Start is called before the first frame update
    void Start()
    {
        canon = GameObject.Find("SystemeCanon").GetComponent<CanonsRegiment>();
    }

    private void FixedUpdate()
    {
        // The missile only falls straight down, at vitesse units per second (12.5 by default).
        transform.position -= new Vector3(0,vitesse*Time.fixedDeltaTime, 0); // On fait avancer le missile
        // It is removed once it is 8.5 units below Alex, wherever Alex is at that moment.
        if(transform.position.y < ProjectDreamGeneral.TransformAlex().position.y - 8.5f) // on la détruit si il dépasse cette position
        {
            Destroy(gameObject);
        }

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.name == "Alex")
        {
            StartCoroutine(CollisionAlex());
        }
    }
    private void OnDestroy()
    {
        // Every destruction lowers the cannon's shell count, whether the missile hit Alex or left
        // the screen.
        canon.NombreObus--;   
    }
}
