/*
 * Walks an animal along one of its local axes each frame until the player touches it, then plays
 * an attack clip, reports the hit to the shared GoatController and resumes walking after three
 * seconds. The animal type picks both the walking axis and the attack clip, and isHit is the flag
 * shared by Update, the collision handler and the ToggleHit coroutine.
 */
using UnityEngine;
using System.Collections;

public class AnimalScript : MonoBehaviour
{
    public enum AnimalType
    {
        kStag,
        kLion,
        kElephant,
    }

    public AnimalType animalType;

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
            Vector3 dir = transform.TransformDirection(Vector3.right);
            if (animalType == AnimalType.kElephant)
            {
                dir = transform.TransformDirection(Vector3.back);
            }
            else if (animalType == AnimalType.kLion)
            {
                dir = transform.TransformDirection(Vector3.left);
            }
            // Moves 4 world units per second along dir, independent of frame rate.
            transform.Translate(dir * Time.deltaTime * 4, Space.World);
        }
	}

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Player")
        {
            isHit = true;
            animation.Stop();

            string anim = "hornAttack1";
            if (animalType == AnimalType.kElephant)
            {
                anim = "TuskComboAttack";
            }
            else if (animalType == AnimalType.kLion)
            {
                anim = "roar";
            }
            animation.Play(anim);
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
