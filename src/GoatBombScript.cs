/*
 * Counts a placed bomb down on countingLabel and then explodes it. GameController.PlaceBomb calls
 * Set first, then ticks StartCount once a second. When the count reaches zero, the bomb shows its
 * effect, pushes nearby objects after 1 s, and after 1.5 s lets another bomb be placed and
 * destroys itself. The effect's removal at 2.5 s runs on GameController, because the bomb's own
 * coroutines end when it is destroyed.
 */
using UnityEngine;
using System.Collections;

public class GoatBombScript : MonoBehaviour {
	
	[HideInInspector]
	public UILabel counterLabel;
	
	public GameObject effect;
	
	private int counter;
	
	public void Set() {
		this.counter = 5;
		this.counterLabel = GameController.SharedController().countingLabel;
		this.counterLabel.text = "" + counter;
		this.effect.SetActive(false);
	}
	
	private void StartCount() {
		// Ticks at 1, 2, 3, 4 and 5 s bring the count from 5 to 0, so the bomb goes off about 5 s
		// after placement.
		this.counter -= 1;
		this.counterLabel.text = "" + counter;
		SoundManager.SharedController().PlayCountDownSound();
		
		if(this.counter == 0) {
			this.counterLabel.text = string.Empty;
			this.CancelInvoke("StartCount");
			
			// Reparenting keeps the effect alive after Destroy removes the bomb.
			this.effect.transform.parent = this.transform.parent;
			this.effect.SetActive(true);
			StartCoroutine(RemoveObject(1.5f));
			GameController.SharedController().StartCoroutine(EndExplosion(2.5f));
			StartCoroutine(StartExplosion());
		}
	}
	
	private IEnumerator StartExplosion() {
		yield return new WaitForSeconds(1f);
		SoundManager.SharedController().PlayExplosionSound();
		this.ExplosionDamage(this.collider.bounds.center, 20f);
	}
	
	 private void ExplosionDamage(Vector3 center, float radius) {
        Collider [] hitColliders = Physics.OverlapSphere(center, radius);
        for (int i=0;i<hitColliders.Length;i++) 
        {
            // Skips the bomb itself and terrain; only objects with ObjectScript or HumanScript are
            // sent the bomb's position, and receivers without AddExplosionForce are ignored.
            if(hitColliders[i].gameObject != this.gameObject && hitColliders[i].tag != "TerrainTag") {
	            if(hitColliders[i].gameObject.GetComponent<ObjectScript>() ||
	            	hitColliders[i].gameObject.GetComponent<HumanScript>())
	            {
	            	hitColliders[i].SendMessage("AddExplosionForce", this.transform.position, SendMessageOptions.DontRequireReceiver);
	            }
            }
        }
    }
    
    private IEnumerator RemoveObject(float delay) {
   		yield return new WaitForSeconds(delay);
   		GameController.SharedController().TogglePlaceBomb();
   		Destroy(this.gameObject);
    }
    
    private IEnumerator EndExplosion(float delay) {
   		yield return new WaitForSeconds(delay);
   		Destroy(this.effect);
    }
}
