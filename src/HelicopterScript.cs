/*
 * Lifts an aircraft straight up once Activate is called, stops it above a fixed height, hands it
 * to an hoMove path, and scores it as a hit when it touches the player. Activate frees only
 * vertical motion and starts particles, propellers and audio; FixedUpdate pushes it up while
 * canFly is set. Landed either drops it as a loose body or, when an explosion object is assigned,
 * explodes it and destroys it.
 */
using UnityEngine;
using System.Collections;

public class HelicopterScript : MonoBehaviour {
	public GameObject explosion;
	public GameObject[] particles;
	
	public Animator[] propellers;
	
	private bool isActivated;
	private bool canFly;
	
	void Start () {
		isActivated = false;
		
		canFly = false;
	}
	
	void Update () {
		if(canFly) {
			// Above y 39 the body is frozen and kinematic, so neither gravity nor the lift force
			// moves it, and hoMove takes over.
			if(this.transform.position.y > 39.0f) {
				canFly = false;
				
				rigidbody.velocity = Vector3.zero;
			
				rigidbody.isKinematic = true;
				rigidbody.constraints = RigidbodyConstraints.FreezeAll;
				
				if(this.gameObject.GetComponent<hoMove>()) {
					this.gameObject.GetComponent<hoMove>().StartMove();
				}
			}
		}
	}
	
	void FixedUpdate() {
		if(canFly) {
			rigidbody.AddForce(Vector3.up * 2000.0f);
		}
	}
	
	void OnCollisionEnter(Collision other) {
		if(other.gameObject.tag == "Player") {
			GoatController.SharedController().Hit(this.gameObject);
		}
	}
	
	public void Landed() {
		if(!this.explosion) {
			rigidbody.isKinematic = false;
			rigidbody.constraints = RigidbodyConstraints.None;
			
			rigidbody.mass = 1.0f;
		
			// particles and propellers are paired by index, so propellers needs at least as many
			// entries as particles.
			for(int i = 0; i < particles.Length; i++) {
				particles[i].SetActive(false);
				propellers[i].enabled = false;
			}
		} else {
			this.Explode();
		}
	}
	
	public void Explode() {
		if(this.explosion) {
			explosion.SetActive(true);
			
			SoundManager.SharedController().PlayExplosionSound();			
			// Moving the explosion onto this object's parent keeps it from being destroyed along
			// with the aircraft 0.5 s later.
			explosion.transform.parent = this.transform.parent;
			
			StartCoroutine(DestroyPlane());
		}
	}
	
	private IEnumerator DestroyPlane() {
		yield return new WaitForSeconds(0.5f);
		
		Destroy(this.gameObject);
	}
	
	public void Activate() {
		if(!isActivated) {
			rigidbody.isKinematic = false;
			rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
			
			isActivated = true;
			canFly = true;
			
			for(int i = 0; i < particles.Length; i++) {
				particles[i].SetActive(true);
				propellers[i].enabled = true;
			}
			
			if(this.gameObject.GetComponent<AudioSource>()) {
				this.gameObject.GetComponent<AudioSource>().Play();
			}
		}
	}
}
