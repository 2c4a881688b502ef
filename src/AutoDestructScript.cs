/*
 * Destroys its own GameObject six seconds after Start, through a coroutine that waits and then
 * calls Destroy.
 */
using UnityEngine;
using System.Collections;

public class AutoDestructScript : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        StartCoroutine(DestroyObject());
	}

    IEnumerator DestroyObject()
    {
        yield return new WaitForSeconds(6);
        Destroy(gameObject);
    }
}
