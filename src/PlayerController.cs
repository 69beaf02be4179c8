/*
 * Each physics step, reads a 2D direction from the control that GameManager's input type selects
 * and turns it into a force on the ground relative to the camera, unless one of the shared flags
 * holds the player still. Launch sets flying, which blocks control until FixedUpdate sees the body
 * settle or maxFlyTime pass. Swim binds the nearest water collider, and FixedUpdate drains water
 * protection while the player overlaps it. A magic spot runs in this order: MagicDialog pauses,
 * CloseMagicDialog picks a result or shows the rewarded ad, and VideoResumed grants the gift and
 * calls CloseMagic to unpause.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The hedgehog: rolls by the chosen control through its Rigidbody, eats, gets hurt and knocked
/// away, swims or drowns, jumps, takes magic gifts and drives the level UI switches.
/// </summary>
public class PlayerController : MonoBehaviour {
	public float speed = 20f;               // Force of a full control push.
	public float maxSpeed = 8f;             // No push that speeds it up above this speed.
	public float rollSpeed = 0.5f;          // Rolling animation and sound above this speed.
	/// <summary>
	/// Slerp factor per step: with a 0.02 s step, 10 turns the hedgehog 20% of the remaining angle
	/// each step.
	/// </summary>
	public float turnSmooth = 10f;
	public float knockUp = 0.5f;            // Upward share of a bear or wolf knock.
	/// <summary>
	/// A launch ends after this many seconds even if the landing test never passes.
	/// </summary>
	public float maxFlyTime = 3f;
	public float waterStep = 0.25f;         // Seconds per WATER_DELTA drained while swimming.
	/// <summary>
	/// Passed to PlayerHealth.DrownInWater as its delay.
	/// </summary>
	public float drownDelay = 1f;
	public float magicRestTime = 10f;       // A magic spot's trigger rests this long after use.
	public float spotDistance = 2f;         // Touch direction spot, ahead of the player.

	public GameObject touchControl;         // Holds the SimpleTouchPad.
	public GameObject joystickControl;      // Holds the Joystick; its x is mirrored for the left side.
	public GameObject buttonsControl;       // Holds the Buttons; its x is mirrored for the left side.
	public GameObject directionalSpot;
	public GameObject directionLine;
	public GameObject mainUI;
	public GameObject pauseButton;
	public GameObject cameraButton;
	public GameObject faceCamera;
	public ScoreManager scoreManager;
	public FoodEffect foodEffect;
	public MagicPanel magicPanel;
	public AudioSource rollAudio;
	public AudioSource cameraAudio;

	[HideInInspector] public bool paused;
	[HideInInspector] public bool photo;
	[HideInInspector] public bool firstLevel;
	[HideInInspector] public bool flying;
	[HideInInspector] public bool swimmingInRiver;
	[HideInInspector] public MagicPlace magicPlace;

	GameManager GM;
	HashIDs hash;
	Animator anim;
	Rigidbody rb;
	Collider col;
	PlayerHealth playerHealth;
	PauseManager pauseManager;
	SimpleTouchPad touchPad;
	Joystick joystick;
	Buttons buttons;
	MagicPlace.MagicType magicType;
	/// <summary>
	/// The water collider chosen by the latest Swim; swimming, shore pushes and the exit test all
	/// read it.
	/// </summary>
	Collider water;
	int inputType;
	int score;
	bool controlsOn = true;
	bool stopped;
	bool won;
	bool drowning;
	bool swimming;
	/// <summary>
	/// Seconds collected toward the next waterStep drain.
	/// </summary>
	float waterTime;
	float flyStart;
	/// <summary>
	/// Vertical speed from the previous step, used by the landing test.
	/// </summary>
	float lastVy;

	void Awake() {
		GM = GameManager.Instance;
		// Needs an object tagged GameController that carries HashIDs, or Awake throws.
		hash = GameObject.FindGameObjectWithTag("GameController").GetComponent<HashIDs>();
		anim = GetComponent<Animator>();
		rb = GetComponent<Rigidbody>();
		col = GetComponent<Collider>();
		playerHealth = GetComponent<PlayerHealth>();
		pauseManager = playerHealth.pauseManager;
		touchPad = touchControl.GetComponentInChildren<SimpleTouchPad>();
		joystick = joystickControl.GetComponentInChildren<Joystick>();
		buttons = buttonsControl.GetComponentInChildren<Buttons>();
		// Read once here; setInputType reads it again after the player picks a control.
		inputType = GM.GetInputType();
	}

	void Start() {
		if (!GM.no_ads && !GM.IsAdMobRewardedVideoLoaded())
			GM.RequestAdmobRewardedVideo();
	}

	void FixedUpdate() {
		if (flying) {
			float vy = rb.velocity.y;
			// Landed means more than 0.2 s have passed and two steps in a row had |vy| under 0.05.
			// Launch sets lastVy to 1, so the first step after a launch can't count as one of the
			// two.
			if ((Time.time - flyStart > 0.2f && Mathf.Abs(vy) < 0.05f && Mathf.Abs(lastVy) < 0.05f) || Time.time - flyStart > maxFlyTime)
				flying = false;
			lastVy = vy;
		}
		if (swimming) {
			if (!water.bounds.Intersects(col.bounds)) {
				// While flying, leaving the water keeps swimming on, so a shore push isn't cut
				// short in mid-air.
				if (!flying) StopSwimming();
			} else if ((waterTime += Time.deltaTime) >= waterStep) {
				waterTime = 0f;
				playerHealth.DecreaseWaterProtection(Constants.WATER_DELTA);
				if (!GM.waterActive) Drown();
			}
		}
		// Any one of these holds the player and stops the rolling animation and sound.
		if (paused || stopped || photo || !controlsOn || won || drowning || flying || isDead()) {
			Roll(false);
			return;
		}
		Vector2 dir = GetDirection();
		// Only lengths above 1 are scaled down, so a half push stays half; a gyro reading of (1,1)
		// becomes (0.71,0.71).
		if (dir.sqrMagnitude > 1f) dir.Normalize();
		Transform cam = Camera.main.transform;
		// Screen up on the ground: forward plus up keeps a level share for any downward tilt.
		Vector3 f = cam.forward + cam.up;
		Vector3 r = cam.right;
		f.y = 0f;
		r.y = 0f;
		Vector3 move = r.normalized * dir.x + f.normalized * dir.y;
		Vector3 push = move * speed;
		// At top speed only the share that would speed it up further is held back.
		if (rb.velocity.magnitude >= maxSpeed && Vector3.Dot(push, rb.velocity) > 0f) push -= Vector3.Project(push, rb.velocity);
		rb.AddForce(push);
		// Very small inputs leave the facing and the touch markers where they are.
		if (move.sqrMagnitude > 0.01f) {
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(move), turnSmooth * Time.deltaTime);
			if (inputType == Constants.INPUT_TYPE_TOUCH) {
				// The spot sits spotDistance ahead along the move and the line halfway to it, both
				// facing the move.
				directionalSpot.transform.position = transform.position + move * spotDistance;
				directionLine.transform.position = transform.position + move * (spotDistance * 0.5f);
				directionLine.transform.rotation = Quaternion.LookRotation(move);
			}
		}
		Roll(rb.velocity.magnitude > rollSpeed);
	}

	Vector2 GetDirection() {
		if (inputType == Constants.INPUT_TYPE_TOUCH) return touchPad.GetDirection();
		if (inputType == Constants.INPUT_TYPE_JOYSTICK) return joystick.GetDirection();
		// Raw tilt: (0,1,0) gives a full push along screen up.
		if (inputType == Constants.INPUT_TYPE_GYRO) return new Vector2(Input.acceleration.x, Input.acceleration.y);
		// Any input type not matched above uses the buttons.
		return buttons.GetDirection();
	}

	void Roll(bool val) {
		anim.SetBool(hash.rollingBool, val);
		RollSound(val);
	}

	public void RollSound(bool val) {
		// Acts only when the state changes, so calling it every step doesn't restart the clip.
		if (val && !rollAudio.isPlaying) rollAudio.Play();
		else if (!val && rollAudio.isPlaying) rollAudio.Stop();
	}

	public void CameraSound() {
		cameraAudio.Play();
	}

	// Controls and UI

	public void setInputType() {
		inputType = GM.GetInputType();
		ShowControls(true);
	}

	void ShowControls(bool val) {
		// At most one control group is shown; false hides them all.
		bool touch = val && inputType == Constants.INPUT_TYPE_TOUCH;
		touchControl.SetActive(touch);
		directionalSpot.SetActive(touch);
		directionLine.SetActive(touch);
		joystickControl.SetActive(val && inputType == Constants.INPUT_TYPE_JOYSTICK);
		buttonsControl.SetActive(val && inputType == Constants.INPUT_TYPE_BUTTONS);
		PlaceControl(joystickControl.transform);
		PlaceControl(buttonsControl.transform);
		ResetControls();
	}

	// The control sits right of the centre for INPUT_POS_RIGHT and mirrored for INPUT_POS_LEFT.
	void PlaceControl(Transform t) {
		Vector3 p = t.localPosition;
		// Abs keeps repeated calls stable: x = 300 becomes −300 on the left and 300 on the right,
		// however often it runs.
		p.x = GM.GetInputPosition() == Constants.INPUT_POS_LEFT ? -Mathf.Abs(p.x) : Mathf.Abs(p.x);
		t.localPosition = p;
	}

	void ResetControls() {
		touchPad.ResetPosition();
		joystick.ResetPosition();
		buttons.ResetPosition();
	}

	public void EnableControls(bool val) {
		controlsOn = val;
		if (!val) {
			// Clears held directions, so a finger still down doesn't keep pushing once controls
			// come back.
			ResetControls();
			Roll(false);
		}
	}

	public void EnableUI(bool val) {
		mainUI.SetActive(val);
		pauseButton.SetActive(val);
		// The map button shows only while the map gift is active.
		playerHealth.mapButton.SetActive(val && GM.mapActive);
		ShowControls(val);
	}

	public void EnableCameraButton(bool val, float delay = 0f) {
		// WaitForSeconds counts scaled time, so the delay doesn't pass while Time.timeScale is 0.
		if (delay > 0f) StartCoroutine(CameraButtonLater(val, delay));
		else cameraButton.SetActive(val);
	}

	IEnumerator CameraButtonLater(bool val, float delay) {
		yield return new WaitForSeconds(delay);
		cameraButton.SetActive(val);
	}

	public void EnableFaceCamera(bool val) {
		faceCamera.SetActive(val);
	}

	public void StopFixedUpdate(bool val) {
		stopped = val;
	}

	public Vector3 getVelocity() {
		return rb.velocity;
	}

	public float getVelocityValue() {
		return rb.velocity.magnitude;
	}

	public bool NoAds() {
		return GM.no_ads;
	}

	// Food, damage and knocks

	public void EatFruit(int points, int foodType) {
		// The score is a running total, and each star is granted once because of its flag: with 30
		// first-star points, a 10 and a 20 food unlock star 1 on the second bite.
		score += points;
		scoreManager.score = score;
		scoreManager.setCurrentScore();
		if (!scoreManager.star1 && score >= GM.getFirstStarPoints()) scoreManager.EnableStar(1);
		if (!scoreManager.star2 && score >= GM.getSecondStarPoints()) scoreManager.EnableStar(2);
		if (!scoreManager.star3 && score >= GM.getTotalLevelScore()) scoreManager.EnableStar(3);
		foodEffect.transform.position = transform.position;
		foodEffect.PlayEffect();
	}

	public int getScore() {
		return score;
	}

	public bool isDead() {
		return playerHealth.isDead;
	}

	public void TakeDamage(float amount, int enemy) {
		if (isDead()) return;
		// The bur plays the damage animation; every other enemy plays the hit animation.
		anim.SetTrigger(enemy == Constants.ENEMY_BUR ? hash.damageTrigger : hash.hitTrigger);
		playerHealth.TakeDamage(amount, enemy);
	}

	public void HitByBear(float power, float hitPoints, float x, float z) {
		Knock(power, hitPoints, x, z, Constants.ENEMY_BEAR);
	}

	public void BiteByWolf(float power, float hitPoints, float x, float z) {
		Knock(power, hitPoints, x, z, Constants.ENEMY_WOLF);
	}

	void Knock(float power, float hitPoints, float x, float z, int enemy) {
		if (isDead()) return;
		// The knock is the horizontal direction with knockUp as its height, times power: x 1, z 0
		// and power 100 give (100, 50, 0).
		Launch(new Vector3(x, knockUp, z) * power);
		TakeDamage(hitPoints, enemy);
	}

	// Flies (no control) until it lands again.
	void Launch(Vector3 force) {
		flying = true;
		flyStart = Time.time;
		lastVy = 1f;
		// Zeroing the velocity makes the flight depend only on the force, not on how the player
		// was moving.
		rb.velocity = Vector3.zero;
		rb.AddForce(force);
		Roll(false);
	}

	public void SpringBoardJump(float jumpSpeed, float x, float z, Quaternion rotation) {
		transform.rotation = rotation;
		// The upward share is always 1: jumpSpeed 300 with x 0.5 and z 0 gives (150, 300, 0).
		Launch(new Vector3(x, 1f, z) * jumpSpeed);
	}

	public void Victory(Vector3 toGoal) {
		won = true;
		rb.velocity = Vector3.zero;
		// Moves only on the ground plane, so the height stays the same.
		transform.position += new Vector3(toGoal.x, 0f, toGoal.z);
		Roll(false);
		anim.SetTrigger(hash.victoryTrigger);
	}

	// Water

	public void SwimInRiver() {
		Swim(true);
	}

	public void SwimInSwamp() {
		Swim(false);
	}

	void Swim(bool river) {
		if (isDead() || drowning) return;
		// The swim animation starts even when the player is about to drown.
		anim.SetTrigger(hash.swimmingTrigger);
		if (!GM.waterActive) {
			Drown();
			return;
		}
		water = NearestWater(river);
		swimmingInRiver = river;
		swimming = true;
	}

	Collider NearestWater(bool river) {
		Collider best = null;
		// The cast gives both branches one array type. SqrDistance is 0 inside a collider's
		// bounds, so water the player is inside always wins.
		foreach (MonoBehaviour w in river ? (MonoBehaviour[])FindObjectsOfType<RiverCollision>() : FindObjectsOfType<SwampCollision>()) {
			Collider c = w.GetComponent<Collider>();
			if (best == null || c.bounds.SqrDistance(transform.position) < best.bounds.SqrDistance(transform.position)) best = c;
		}
		return best;
	}

	void StopSwimming() {
		swimming = false;
		swimmingInRiver = false;
	}

	void Drown() {
		StopSwimming();
		drowning = true;
		rb.velocity = Vector3.zero;
		Roll(false);
		EnableCameraButton(false);
		playerHealth.StartCoroutine(playerHealth.DrownInWater(drownDelay));
	}

	// Pushes a swimming player out over the shore, to the river's left or right.
	public void moveFromShore(bool left) {
		Vector3 r = water.transform.right;
		r.y = 0f;
		// Sideways along the flattened right axis of the water, with half as much force upward.
		Launch((left ? -r.normalized : r.normalized) * Constants.JUMP_WATER_FORCE + Vector3.up * (Constants.JUMP_WATER_FORCE * 0.5f));
	}

	public void movedFromShore() {
		// Ends swimming only if the player has cleared the water; otherwise FixedUpdate keeps
		// draining.
		if (!water.bounds.Intersects(col.bounds)) StopSwimming();
	}

	// Magic

	public void MagicDialog(MagicPlace.MagicType type) {
		magicType = type;
		paused = true;
		EnableControls(false);
		pauseManager.PauseAllInGame(true);
		// Defence and water get their own messages; any other type shows the map message.
		int msg = type == MagicPlace.MagicType.defence ? Messages.MAGIC_DEFENCE : type == MagicPlace.MagicType.water ? Messages.MAGIC_WATER : Messages.MAGIC_MAP;
		magicPanel.SetPanelImage(type);
		magicPanel.ActivateIcon(true);
		magicPanel.SetPanelText(GameManager.I18N[msg].ToString());
		magicPanel.ActivatePanelText(true);
		magicPanel.ActivateMessage(false);
		magicPanel.ActivateOkButton(true);
		magicPanel.ActivateCancelButton(true);
		magicPanel.ActivateResultButton(false);
		magicPanel.ActivatePanel(true, type);
	}

	public void CloseMagicDialog(bool ok) {
		// Checks in order: cancel, no internet, no ad loaded (which asks for one and shows a
		// failure), and only then shows the ad.
		if (!ok) {
			CloseMagic();
		} else if (!GM.internet) {
			MagicResult(Messages.NO_INTERNET);
		} else if (!GM.IsAdMobRewardedVideoLoaded()) {
			GM.RequestAdmobRewardedVideo();
			MagicResult(Messages.FAILED);
		} else {
			magicPanel.ActivatePanel(false, magicType);
			// Listeners are added before the ad starts, so its start and end events reach this
			// object.
			EventManager.StartListening(EventType.VM_PAUSED, VideoPaused);
			EventManager.StartListening(EventType.VM_RESUMED, VideoResumed);
			GM.ShowAdMobRewardedVideo();
		}
	}

	void VideoPaused() {
		// Freezes game time and the rolling sound while the ad plays.
		Time.timeScale = 0f;
		RollSound(false);
	}

	void VideoResumed() {
		// Removed first, so each ad delivers its events here only once.
		EventManager.StopListening(EventType.VM_PAUSED, VideoPaused);
		EventManager.StopListening(EventType.VM_RESUMED, VideoResumed);
		// The result is read before a new ad is requested.
		bool watched = GM.AdMobRewardSuccess;
		GM.RequestAdmobRewardedVideo();
		if (watched) {
			if (magicType == MagicPlace.MagicType.defence) GiveShield();
			else if (magicType == MagicPlace.MagicType.water) GiveWaterProtection();
			else if (magicType == MagicPlace.MagicType.map) GiveMap();
			CloseMagic();
		} else {
			MagicResult(Messages.SKIPPED);
		}
	}

	void MagicResult(int msg) {
		magicPanel.ActivatePanelText(false);
		magicPanel.SetMessage(GameManager.I18N[msg].ToString());
		magicPanel.ActivateMessage(true);
		magicPanel.ActivateOkButton(false);
		magicPanel.ActivateCancelButton(false);
		magicPanel.ActivateResultButton(true);
		magicPanel.ActivatePanel(true, magicType);
	}

	public void CloseMagicResultWindow() {
		CloseMagic();
	}

	void CloseMagic() {
		magicPanel.ActivatePanel(false, magicType);
		// Uses magicPlace, which has to point at the spot that opened the dialog.
		magicPlace.dialogOpen = false;
		magicPlace.DeactivateCollider(magicRestTime);
		pauseManager.PauseAllInGame(false);
		paused = false;
		EnableControls(true);
	}

	public void GiveShield() {
		GM.defenceActive = true;
		// Each gift fills its meter to the full constant, sets the slider to match and shows the
		// icon.
		playerHealth.currentDefense = Constants.DEFENCE_TOTAL;
		playerHealth.defenceSlider.value = Constants.DEFENCE_TOTAL;
		playerHealth.defenceIcon.SetActive(true);
		Gifted(hash.magicDefenceTrigger);
	}

	public void GiveWaterProtection() {
		GM.waterActive = true;
		playerHealth.currentWater = Constants.WATER_TOTAL;
		playerHealth.waterSlider.value = Constants.WATER_TOTAL;
		playerHealth.waterIcon.SetActive(true);
		Gifted(hash.magicWaterTrigger);
	}

	public void GiveMap() {
		GM.mapActive = true;
		playerHealth.currentMap = Constants.MAP_TOTAL;
		playerHealth.mapSlider.value = Constants.MAP_TOTAL;
		playerHealth.mapIcon.SetActive(true);
		playerHealth.mapButton.SetActive(true);
		Gifted(hash.magicMapTrigger);
	}

	void Gifted(int trigger) {
		anim.SetTrigger(trigger);
		// The spot that gave the gift rests for magicRestTime before it can trigger again.
		magicPlace.DeactivateCollider(magicRestTime);
	}
}
