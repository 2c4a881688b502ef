/*
 * Holds the game's sound clips and plays them through the AudioSource on the same object: short
 * sounds go out as one-shots, while the goat-move sound becomes the source's looping clip. Awake
 * keeps the first instance as the shared one that SharedController returns, so it gives null until
 * an instance has woken.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the game's sounds through the AudioSource on its object; the goat-move sound loops
/// until it is stopped.
/// </summary>
public class SoundManager : MonoBehaviour {
		public AudioClip timeIncrementClip;
		public AudioClip cheerClip;
		public AudioClip countDownClip;
		public AudioClip explosionClip;
		public AudioClip howlClip;
		public AudioClip redBarrelClip;
		public AudioClip impactClip;
		public AudioClip box1Clip;
		public AudioClip box2Clip;
		public AudioClip audienceClip;
		public AudioClip vehicleClip;
		public AudioClip treeClip;
		public AudioClip chickenClip;
		public AudioClip horseClip;
		public AudioClip goatMoveClip;
		
		private static SoundManager sharedInstance;
		
		void Awake() {
			// Only the first instance to wake becomes shared; later ones still play when called
			// directly, but SharedController never returns them.
			if(sharedInstance == null) {
				sharedInstance = this;
			}
		}
		
		public static SoundManager SharedController() {
			return sharedInstance;
		}
		
		private void Play(AudioClip clip) {
			// PlayOneShot lets clips overlap on the one source and leaves its clip and loop
			// settings alone, so these sounds play over the looping goat-move sound.
			this.GetComponent<AudioSource>().PlayOneShot(clip);
		}
		
		public void PlayTimeIncrementSound() {
			Play(timeIncrementClip);
		}
		
		public void PlayCheerSound() {
			Play(cheerClip);
		}
		
		public void PlayCountDownSound() {
			Play(countDownClip);
		}
		
		public void PlayExplosionSound() {
			Play(explosionClip);
		}
		
		public void PlayHowlClip() {
			Play(howlClip);
		}
		
		public void PlayRedBarrelSound() {
			Play(redBarrelClip);
		}
		
		public void PlayImpactSound() {
			Play(impactClip);
		}
		
		public void PlayBox1Sound() {
			Play(box1Clip);
		}
		
		public void PlayBox2Sound() {
			Play(box2Clip);
		}
		
		public void PlayAudienceSound() {
			Play(audienceClip);
		}
		
		public void PlayVehicleSound() {
			Play(vehicleClip);
		}
		
		public void PlayTreeSound() {
			Play(treeClip);
		}
		
		public void PlayChickenSound() {
			Play(chickenClip);
		}
		
		public void PlayHorseSound() {
			Play(horseClip);
		}
		
		public void PlayGoatMove() {
			AudioSource source = this.GetComponent<AudioSource>();
			source.clip = goatMoveClip;
			// Looping makes the clip repeat until StopGoatMove; calling this again restarts it
			// from the beginning.
			source.loop = true;
			source.Play();
		}
		
		public void StopGoatMove() {
			this.GetComponent<AudioSource>().Stop();
		}
}
