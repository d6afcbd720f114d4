using UnityEngine;

public class Papillons : MonoBehaviour
{
    float velocite;
    Animator papillonAnimator;

    void Start()
    {
        //Les papillons ne collisionnent pas avec le joueur ou les autres sprites.
        Physics2D.IgnoreLayerCollision(12, 6, true);
        Physics2D.IgnoreLayerCollision(12, 7, true);

        //Anim références
        papillonAnimator = gameObject.GetComponent<Animator>();

        //Randomize variantes
        switch (Random.Range(0, 3))
        {
            case 0:
                papillonAnimator.SetFloat("Variante", 0);
                break;
            case 1:
                papillonAnimator.SetFloat("Variante", .5f);
                break;
            case 2:
                papillonAnimator.SetFloat("Variante", 1);
                break;
            default:
                papillonAnimator.SetFloat("Variante", 0);
                break;
        }
    }

    void Update()
    {
        //Bouger les papillons de façons pas naturelle
        velocite = Random.Range(-2f, 2f);

        //Appliquer la vitesse des Papillons.
        transform.position = new Vector3(transform.position.x + Time.deltaTime * velocite, transform.position.y + Time.deltaTime * velocite, 0);
    }
}
