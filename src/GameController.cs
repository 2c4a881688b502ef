/*
 * Runs one timed round of the goat game. Start sets the countdown and bomb allowance from
 * Controller's purchase and mission state. Each frame, Update counts the time down, but only once
 * the loading label is hidden, and at zero it ends the round: it shows the game-over text, idles
 * the goat and submits the score. Keyboard keys and joystick or button callbacks drive
 * GoatController and bomb placement. The canPlaceBomb flag is shared with GoatBombScript:
 * PlaceBomb clears it and the bomb sets it again through TogglePlaceBomb, so only one bomb is out
 * at a time.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {
		/// <summary>
		/// Set true when a joystick is touched or moved, and false on move end or touch up.
		/// </summary>
		[HideInInspector]
		public bool isUsingControls;
	
		public UILabel scoreLabel;
		public UILabel timeLabel;
		public UILabel msgLabel;	
		public UILabel bonusLabel;
		public UILabel cheerLabel;
		public UILabel loadingLabel;
		public UILabel countingLabel;
		public UILabel missionsLabel;
		public GameObject coinSpriteObject;
		public GameObject explosionEffect;
		
		public GameObject goatBomb;
		public GameObject truck;
	
		public PathManager truckPath;
		
		/// <summary>
		/// Seconds left in the round; UpdateTime lowers it by frame time and IncreaseTime adds 15.
		/// </summary>
		private float time;
		private int score;
		/// <summary>
		/// The msgLabel's starting text is kept here because IncreaseTime overwrites msgLabel.text
		/// with "Time Extended".
		/// </summary>
		private string gameOverText;
		private static GameController sharedInstance;
		
		/// <summary>
		/// Bombs left this round; -1 marks unlimited, and PlaceBomb then relies on the purchase
		/// check instead of the count.
		/// </summary>
		private int maxBombCount;
		/// <summary>
		/// Cleared when a bomb is placed and set again by TogglePlaceBomb once that bomb removes
		/// itself.
		/// </summary>
		private bool canPlaceBomb;

		private bool isGameOver;
		public bool IsGameOver {
			get {
				return this.isGameOver;
			}
			set {
				this.isGameOver = value;
			}
		}
		
		private int missionCount;
		private int totalMissionCount;
		
		void Awake() {
			// The first instance to wake becomes the shared one; later instances leave the static
			// field unchanged.
			if(sharedInstance == null) {
				sharedInstance = this;
			}
		}
		
		void Start () {
			this.isUsingControls = false;
			this.canPlaceBomb = true;
			
			// The default is 210 s (3:30); unlimited dynamite or pro doubles it to 420 s with no
			// bomb limit.
			this.time = 210f;
			this.maxBombCount = 5;
			this.missionCount = 0;
			this.totalMissionCount = 0;
			
			if(Controller.SharedController()) {
				if(Controller.SharedController().IsUnlimitedDynamitePurchased() || Controller.SharedController().isProVersion) {
					this.time = 420f;
					this.maxBombCount = -1;
				}
				
				// Mission mode replaces the time with the mission's own, even after the 420 s
				// above.
				if(Controller.SharedController().isMissions) {
					this.totalMissionCount = Controller.SharedController().GetMissionCount();
					this.time = Controller.SharedController().GetMissionTime();
					this.missionsLabel.text = missionCount+"/"+totalMissionCount;
					
					this.loadingLabel.text = "Loading...\nHit "+totalMissionCount+" "+
						Controller.SharedController().GetMissionName()+" \n to complete this Mission\n and unlock next Mission.";
				}
				else {
					this.timeLabel.text = "Loading...";
					this.coinSpriteObject.SetActive(false);
					this.missionsLabel.gameObject.SetActive(false);
				}
			}
			
			if(this.explosionEffect) {
				this.explosionEffect.SetActive(false);
			}
			
			// The float is cast before dividing, so 210 gives min 3 and sec 30, shown as "Time:
			// 03:30".
			int min = (int)this.time / 60;
			int sec = (int)this.time % 60;
			string minuteDisplay = min.ToString("00");
			string secondDisplay = sec.ToString("00");
			this.timeLabel.text = "Time: "+minuteDisplay+":"+secondDisplay;
			this.score = 0;
			// Must be read before the label is hidden or changed, so game over can restore it.
			this.gameOverText = this.msgLabel.text;
			this.msgLabel.gameObject.SetActive(false);
			this.bonusLabel.gameObject.SetActive(false);
			this.cheerLabel.gameObject.SetActive(false);
			// On mobile, the loading label stays up for a delay and the clock waits for it;
			// elsewhere it is hidden at once and the clock starts immediately.
			if(Application.platform == RuntimePlatform.Android ||
					Application.platform == RuntimePlatform.IPhonePlayer) {
				StartCoroutine(RemoveLoadingLabel());
			}
			else {
				this.loadingLabel.gameObject.SetActive(false);
			}
			this.countingLabel.text = string.Empty;
			
			if(AdManager.SharedController()) {
				AdManager.SharedController().ShowChartboost();
			}
		}
		
		void Update() {
				if(Input.GetKeyDown(KeyCode.UpArrow) && !this.isGameOver) {
					if(GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding &&
						GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown) {
							GoatController.SharedController().Jump();
					}
				}
				
				if(Input.GetKeyDown(KeyCode.B) && !this.isGameOver) {
					this.PlaceBomb();
				}
				
				// The round clock is paused while the loading label is visible.
				if(!loadingLabel.gameObject.activeSelf) {
					this.UpdateTime();
				}
		}
		
		public static GameController SharedController() {
			return sharedInstance;
		}
		
		/// <summary>
		/// Points count only while time remains and val is positive; an empty name keeps the
		/// previous bonus text but still adds the points.
		/// </summary>
		public void UpdateScore(int val, string name) {
				if(this.time > 0) {
					if(val > 0) {
						if(!name.Equals(string.Empty)) {
							bonusLabel.text = name+" +"+val;
						}
						this.score += val;
						this.scoreLabel.text = "Score: "+this.score;
						this.bonusLabel.gameObject.SetActive(true);
						StartCoroutine(HideBonus());
					}
				}
		}
		
		public void IncreaseTime() {
			this.time += 15;
			this.msgLabel.text = "Time Extended";
			this.msgLabel.gameObject.SetActive(false);
			this.msgLabel.gameObject.SetActive(true);
			StartCoroutine(HideMsgLabel());
			SoundManager.SharedController().PlayTimeIncrementSound();
		}
		
		private IEnumerator HideMsgLabel() {
			yield return new WaitForSeconds(1f);
			this.msgLabel.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// The label stays 7 s, or 9 s in GamePlayScene2, before the clock can start.
		/// </summary>
		private IEnumerator RemoveLoadingLabel() {
				var delay = 7f;
				if(Application.loadedLevelName == "GamePlayScene2") {
					delay = 9f;
				}
			
			    yield return new WaitForSeconds(delay);
			    if(this.loadingLabel.gameObject.activeSelf) {
			    	this.loadingLabel.gameObject.SetActive(false);
				}
		}
		
		private IEnumerator HideBonus() {
			yield return new WaitForSeconds(1f);
			this.bonusLabel.gameObject.SetActive(false);
		}
		
		void On_JoystickTouchStart (MovingJoystick move)
		{
			this.isUsingControls = true;
		}
		
		private void UpdateTime() {
				this.time -= Time.deltaTime;
				// For example, 59.7 s truncates to 59 and shows 00:59.
				if(this.time >= 0) {
					int min = (int)this.time / 60;
					int sec = (int)this.time % 60;
					string minuteDisplay = min.ToString("00");
					string secondDisplay = sec.ToString("00");
					this.timeLabel.text = "Time: "+minuteDisplay+":"+secondDisplay;
				}
				else {
					// The active msgLabel marks the round as over, so this block runs once. If
					// "Time Extended" is still showing when time runs out, game over waits until
					// HideMsgLabel hides it.
					if(!this.msgLabel.gameObject.activeSelf) {
						this.msgLabel.text = this.gameOverText;
						this.msgLabel.gameObject.SetActive(true);
						this.isGameOver = true;
						GoatController.SharedController().FadeOut();
						GoatController.SharedController().BecomeIdle();
						CalculateAndSubmitScore();
					}
				}
		}
	
		public void CalculateAndSubmitScore() {
			// SetScore's result decides whether the cheer label and sound play.
			var cheer = Controller.SharedController().SetScore(this.score);
			if(cheer) {
				cheerLabel.gameObject.SetActive(true);
				SoundManager.SharedController().PlayCheerSound();
			}
			// Zero scores are never submitted to the leaderboard.
			if(this.score > 0) {
				//Submit score to Game Center
				KTGameCenter.SharedCenter().SubmitScore(this.score, Controller.leaderboardId);
			}
		}
		
		void On_JoystickMoveStart (MovingJoystick move)
		{
			this.ApplyWalkOrRunAnimation(move);
			this.isUsingControls = true;
		}
		
		void On_JoystickMove (MovingJoystick move)
		{
			this.ApplyWalkOrRunAnimation(move);
			this.isUsingControls = true;
		}

		void On_JoystickMoveEnd (MovingJoystick move)
		{
			// Releasing the stick idles the goat unless it is exploding or dead, so those states
			// are not cut short.
			if(GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding &&
					GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown &&
					GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath) {
				GoatController.SharedController().BecomeIdle();
			}
			this.isUsingControls = false;
		}
		
		void On_JoystickTap (MovingJoystick move)
		{
		}
		
		void On_JoystickDoubleTap (MovingJoystick move)
		{
		}
		
		void On_JoystickTouchUp (MovingJoystick move)
		{
			this.isUsingControls = false;
		}
		
		void On_ButtonDown (string buttonName)
		{
				if(this.isGameOver) {
					return;
				}
				
				// Jump is refused while the goat is exploding or dead; BombButton goes through
				// PlaceBomb's own checks.
				if(buttonName.Equals("JumpButton")) {
					if(GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding &&
						GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown &&
						GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath) {
							GoatController.SharedController().Jump();
					}
				}
				else if(buttonName.Equals("BombButton")) {
					this.PlaceBomb();
				}
		}
		
		private void ApplyWalkOrRunAnimation(MovingJoystick stick) {
				if(this.isGameOver) {
					return;
				}
				
				// While loading, movement is ignored unless the goat is exploding or dead.
				if(this.loadingLabel.gameObject.activeSelf) {
					if(GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding &&
						GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown &&
						GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath) {
							return;
					}
				}
				
				// Pushing the stick at least halfway up (y >= 0.5) runs; for example, y = 0.3
				// walks. Both pass joystickValue on.
				if(stick.joystickAxis.y >= 0.5f) {
					GoatController.SharedController().Run(stick.joystickValue);
				}
				else {
					GoatController.SharedController().Walk(stick.joystickValue);
				}
		}
		
		public void PlayExplosion(GameObject obj) {
				// Stops the earlier explosion's timer so a new explosion is not hidden early;
				// RemoveExplosive is not started by name, so each object is still removed.
				this.StopCoroutine("RemoveExplosion");
				this.StopCoroutine("RemoveExplosive");
				GoatController.SharedController().Explode();
				this.explosionEffect.SetActive(false);
				// The single shared effect object is moved to the exploding object and switched
				// off then on again.
				this.explosionEffect.transform.position = new Vector3(obj.transform.position.x,
				                                                      obj.transform.position.y,
				                                                      obj.transform.position.z);
				this.explosionEffect.SetActive(true);
				// Started by name so the StopCoroutine above can cancel it on the next explosion;
				// the object itself is destroyed after 1 s.
				StartCoroutine("RemoveExplosion", 3.0f);
				StartCoroutine(RemoveExplosive(obj, 1));
		}
		
		private IEnumerator RemoveExplosion(float delay) {
			yield return new WaitForSeconds(delay);
			this.explosionEffect.SetActive(false);
		}
		
		private IEnumerator RemoveExplosive(GameObject obj, float delay) {
			yield return new WaitForSeconds(delay);
			Destroy(obj);
		}
		
		private void PlaceBomb() {
			// While a bomb is out, canPlaceBomb is false and calls do nothing, not even showing
			// the limit message.
			if(canPlaceBomb) {
				if(this.maxBombCount > 0 || Controller.SharedController().IsUnlimitedDynamitePurchased() || Controller.SharedController().isProVersion) {
					// With the default 5, the sixth attempt in a round finds the count at 0 and
					// shows the message instead. With unlimited play, the count just keeps falling
					// below -1.
					this.maxBombCount -= 1;
					canPlaceBomb = false;
					GameObject gObj = Instantiate(this.goatBomb, GoatController.SharedController().transform.position, this.goatBomb.transform.rotation) as GameObject;
					GoatBombScript goatBombScript = gObj.GetComponent<GoatBombScript>();
					goatBombScript.Set();
		            // The bomb's first tick comes after 1 s, then one every second.
		            goatBombScript.InvokeRepeating("StartCount", 1, 1);
				}
				else {
					if(canPlaceBomb) {
						countingLabel.text = "Sorry, you only get\n 5 per round";
						StartCoroutine(RemoveMsg());
					}
				}
			}
		}
		
		private IEnumerator RemoveMsg() {
			yield return new WaitForSeconds(1f);
			this.countingLabel.text = string.Empty;
		}
		
		public void TogglePlaceBomb() {
			this.canPlaceBomb = true;
		}
		
		public void EndMissions(bool playSound) {
			this.cheerLabel.text = "Mission Complete";
			this.cheerLabel.gameObject.SetActive(true);
			if(this.gameObject.GetComponent<AudioSource>()) {
				this.gameObject.GetComponent<AudioSource>().mute = false;
				this.gameObject.GetComponent<AudioSource>().Play();
			}
			GoatController.SharedController().FadeOut();
			
			var missionNumber = Controller.SharedController().missionNumber;
			// Finishing mission 6 unlocks the current chapter's map; any other mission unlocks the
			// next mission number.
			if(missionNumber == 6) {
				Controller.SharedController().UnlockMap(Controller.SharedController().chapterNumber);
			}
			else {
				Controller.SharedController().UnlockMission(missionNumber+1);
			}
		}
}
