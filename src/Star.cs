/*
 * Drives one arrow-like star from nock to score. Before firing it follows the bow's draw between
 * two scene points. OnFired launches it from the bow's power values, and FixedUpdate then pushes
 * it with WindManager's velocity and turns it to face its motion. The first collision while active
 * scores it by distance from the target center and broadcasts ShotScored. That collision also
 * starts a timer in Update that later broadcasts ArrowResetView and switches back to the game
 * camera.
 */
using UnityEngine;

public class Star : MonoBehaviour {

	Transform spawnLocation;
	Transform drawLocation;
	public float drawPositionOffset = 0.1f;

	Transform target;

	bool active;
	bool fired;

	Bow bow;

	public float distanceFromTarget;

	public float maximumAngleChange = 25f;
	public float maximumHorizontalDistance = 50f;

	WindManager wind;

	CameraChanger cameraChanger;

	public float maximumWaitTime = 3f;
	float elaspedWaitTime;
	bool startWaitTimer;

	public float maximumMissTime = 3f;
	float elapsedMissTime;

	Rigidbody rigid;

	public float bullseye = 0.1755f;
	public float s9 = 0.2343f;
	public float s8 = 0.3137f;
	public float s7 = 0.4019f;
	public float s6 = 0.4906f;
	public float s5 = 0.5849f;
	public float s4 = 0.6742f;
	public float s3 = 0.7698f;
	public float s2 = 0.861f;
	public float s1 = 0.9637f;


	// Use this for initialization
	void Awake () {
		spawnLocation = GameObject.Find("StarSpawn").transform;
		drawLocation = GameObject.Find("ArrowDrawPoint").transform;

		target = GameObject.FindGameObjectWithTag("TargetCenter").transform;

		bow = FindObjectOfType(typeof(Bow)) as Bow;

		wind = FindObjectOfType(typeof(WindManager)) as WindManager;

		cameraChanger = FindObjectOfType(typeof(CameraChanger)) as CameraChanger;
	}

	void OnDestroy() {
	}


	void Start () {
		rigid = rigidbody;
	}

	bool bonusArrow = false;
	public bool bonusScored = false;

	void Update() {
		distanceFromTarget = Vector3.Distance(transform.position, target.position);

		// Until fired, the star slides from the spawn point toward the draw point by the bow's
		// draw fraction, so drawn 0.5 puts it halfway.
		if(!fired) {
			transform.position = Vector3.Lerp(spawnLocation.position, drawLocation.position, bow.drawn);
			transform.rotation = spawnLocation.rotation;
		}

		if(startWaitTimer) {
			// The wait only advances while playing, so a pause holds the view on the shot. Once
			// past the limit, the view resets a single time and the timer clears.
			if(GameManager.State == GameManager.GameState.Playing) {
				elaspedWaitTime += Time.deltaTime;
			}

			if(elaspedWaitTime > maximumWaitTime) {
				Messenger.Broadcast("ArrowResetView");
				startWaitTimer = false;
				elaspedWaitTime = 0;
				cameraChanger.ChangeTo((int) MainCamera.GameCamera);
			}
		}

		if(fired && bonusArrow && !bonusScored) {
			elapsedMissTime += Time.deltaTime;

			if(elapsedMissTime >= maximumMissTime) {
				Messenger<int>.Broadcast("ShotScored", -1);
				Messenger.Broadcast("ArrowResetView");
				bonusScored = true;
				startWaitTimer = false;
				elaspedWaitTime = 0;
				elapsedMissTime = 0;
				cameraChanger.ChangeTo((int) MainCamera.GameCamera);
			}
		}

		if(!active) {
			return;
		}
	}

	void FixedUpdate() {
		if(fired && active) {
			rigidbody.AddForce(wind.velocity);
			Quaternion newRotation = transform.rotation;
			newRotation.SetLookRotation(rigidbody.velocity);
			rigidbody.rotation = newRotation;
			transform.rotation = newRotation;
		}
	}

	void OnSpawned() {
		active = true;
		transform.position = spawnLocation.position;
		transform.rotation = spawnLocation.rotation;
	}

	void OnFired() {
		if(!active || fired) {
			return;
		}

		fired = true;

		// Speed along local forward is maxPower × drawn × powerPercentage, for example 40 × 0.5 ×
		// 1 = 20, so the bow is zeroed only after this read.
		rigidbody.velocity = transform.TransformDirection(new Vector3(0, 0, bow.maxPower * bow.drawn * bow.powerPercentage));

		bow.drawn = 0f;
		bow.drawnAmount = 0f;
	}

	void OnCollisionEnter(Collision c) {
		if(active) {
			startWaitTimer = true;

			// The first contact while active freezes the star and starts the view-reset wait.
			// Later contacts are ignored because active is now false.
			rigid.isKinematic = true;
			active = false;

			float distance = Vector3.Distance(transform.position, target.position);
			string text = string.Empty;
			int score = 0;

			// Thresholds rise from the center outward and the first one met wins: distance 0.3
			// passes s8 (0.3137) but not s9, scoring 8. Beyond s1 the score stays 0.
			if(distance <= bullseye) {
				text = "10!";
				score = 10;
			} else if (distance <= s9) {
				text = "9!";
				score = 9;
			} else if (distance <= s8) {
				text = "8!";
				score = 8;
			} else if (distance <= s7) {
				text = "7!";
				score = 7;
			} else if (distance <= s6) {
				text = "6!";
				score = 6;
			} else if (distance <= s5) {
				text = "5!";
				score = 5;
			} else if (distance <= s4) {
				score = 4;
			} else if (distance <= s3) {
				score = 3;
			} else if (distance <= s2) {
				score = 2;
			} else if (distance <= s1) {
				score = 1;
			}

			if(!bonusArrow) {
				Messenger<int>.Broadcast("ShotScored", score);
			}
		}
	}
}
