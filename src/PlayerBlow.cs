/*
 * Plays Alex's hit particles through PlayerBibliotheque when this object's trigger touches an
 * enemy tagged EnemyStrong1 to EnemyStrong4.
 */
using UnityEngine;

public class PlayerBlow : MonoBehaviour
{
    #region Variables
    [SerializeField] private PlayerBibliotheque playerBibliotheque;
    #endregion

    #region Collisions
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only an exact tag match counts; any other tag, including other enemy tags, does nothing.
        switch (collision.tag)
        {
            case "EnemyStrong1":
                Particules();
                break;
            case "EnemyStrong2":
                Particules();
                break;
            case "EnemyStrong3":
                Particules();
                break;
            case "EnemyStrong4":
                Particules();
                break;
        }
    }

    private void Particules()
    {
        playerBibliotheque.JoueParticulesFrappe();
    }
    #endregion
}
