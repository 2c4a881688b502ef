/*
 * Moves this object along its local left axis, or its right axis for kDinosour2, at 4 units per
 * second until the player touches it. It then plays a bite or attack clip, reports the hit to
 * GoatController and returns to walking after three seconds. The isHit flag stops movement during
 * that window and is cleared by the ToggleHit coroutine.
 */
using UnityEngine;
using System.Collections;

public class DinosourScript : MonoBehaviour
{
    public enum DinosourType
    {
        kDinosour1,
        kDinosour2,
    }

    public DinosourType type;

    private bool isHit;

	// Use this for initialization
	void Start ()
    {
        isHit = false;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (isHit == false)
        {
            Vector3 dir = transform.TransformDirection(Vector3.left);
            if (type == DinosourType.kDinosour2)
            {
                dir = transform.TransformDirection(Vector3.right);
            }
            transform.Translate(dir * Time.deltaTime * 4, Space.World);
        }
	}

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Player")
        {
            isHit = true;
            animation.Stop();

            if (type == DinosourType.kDinosour2)
            {
                animation.Play("attack");
            }
            else
            {
                animation.Play("bite");
            }

            StartCoroutine(ToggleHit());

            GoatController.SharedController().Hit(transform.gameObject);
        }
    }

    IEnumerator ToggleHit()
    {
        yield return new WaitForSeconds(3);
        isHit = false;
        animation.Play("walk");
    }
}
