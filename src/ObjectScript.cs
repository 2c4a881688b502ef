using UnityEngine;

/// <summary>
/// A thing the goat knocks about: a touch by the Player is scored by GoatController.Hit, and a
/// blast pushes the own rigidbody away from its position.
/// </summary>
public class ObjectScript : MonoBehaviour
{
    public float explosionForce = 1000.0f;
    public float explosionRadius = 20.0f;

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Player")
        {
            GoatController.SharedController().Hit(gameObject);
        }
    }

    void AddExplosionForce(Vector3 position)
    {
        rigidbody.AddExplosionForce(explosionForce, position, explosionRadius);
    }
}
