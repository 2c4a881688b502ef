/*
 * When the player collides with this object, asks GameController to play an explosion for it and
 * reports a hit to GoatController.
 */
using UnityEngine;

public class ExplosiveScript : MonoBehaviour
{
    void Start ()
    {
	
	}

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Player")
        {
            GameController.SharedController().PlayExplosion(gameObject);
            GoatController.SharedController().Hit(transform.gameObject);
        }
    }
}
