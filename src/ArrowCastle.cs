/*
 * Moves one arrow through its life. It rests at a spawn point, slides toward a draw point as the
 * bow is pulled, flies under physics when a "Fired" message arrives, and reports what it hit
 * through the Messenger. Awake finds the two anchor transforms and the bow, and Start subscribes
 * to "Fired" and places the arrow through OnSpawned. The active and fired flags gate each stage:
 * LateUpdate follows the bow only while active and unfired, FixedUpdate steers only while both are
 * set, and the first collision clears active. Update runs a post-hit timer that broadcasts
 * "ArrowResetView" and a flight timer that destroys the arrow.
 */
using UnityEngine;

public class ArrowCastle : MonoBehaviour
{
	Transform spawnLocation;
	Transform drawLocation;

	public Transform arrow;
	Rigidbody rigid;

	bool active;
	bool fired;

	public BowCastle bow;
	public float movementSpeed = 25f;
	public float rotationSpeed;
	float elaspedWaitTime;
	public float maximumWaitTime = 3.0f;
	bool startWaitTimer;

	bool collided;
	float elapsedAfterCollision;

	Collision myC;

	CameraChanger cameraChanger;

	Vector3 locationFiredFrom = Vector3.zero;

	TrailRenderer trailRenderer;

	float elapsedMissTime;
	float maximumMissTime = 10f;

	void Awake()
	{
		// GameObject.Find returns null when no object has that name, so .transform would throw;
		// both anchor objects must exist when this arrow wakes.
		spawnLocation = GameObject.Find("PointSpawn").transform;
		drawLocation = GameObject.Find("PointDraw").transform;
		// Replaces any bow assigned in the Inspector with the first BowCastle found in the scene.
		bow = (BowCastle)FindObjectOfType(typeof(BowCastle));
	}

	void Start()
	{
		// Caches the Rigidbody that FixedUpdate, OnFired and OnCollisionEnter all use.
		rigid = this.rigidbody;
		Messenger.AddListener("Fired", OnFired);
		trailRenderer = GetComponentInChildren<TrailRenderer>();
		// The trail stays hidden while the arrow rests on the bow; OnFired turns it on.
		trailRenderer.enabled = false;
		// Runs after Awake has found the anchors, so the spawn position is available here.
		OnSpawned();
	}

	void OnDestroy()
	{
		// Unsubscribing keeps the messenger from calling OnFired on a destroyed arrow.
		Messenger.RemoveListener("Fired", OnFired);
	}

	void Update()
	{
		if(startWaitTimer)
		{
			// The wait time only advances during play, so a pause holds the countdown.
			if(GameManager.State == GameManager.GameState.Playing)
			{
				elaspedWaitTime = elaspedWaitTime +Time.deltaTime;
			}
			// With the default 3 seconds, the reset is broadcast on the first frame after the
			// total passes 3.0, and the timer is then cleared so it fires once per hit.
			if(elaspedWaitTime > maximumWaitTime)
			{
				Messenger.Broadcast("ArrowResetView");
				startWaitTimer = false;
				elaspedWaitTime = 0;
			}
		}

		//If our arrow has been fired into the environment and our timerater exceeds the time limit, destroy the arrow.
		if(fired)
		{
			// fired is not cleared on a hit, so this keeps counting after impact and removes any
			// launched arrow 10 seconds after it left the bow.
			elapsedMissTime += Time.deltaTime;

			if(elapsedMissTime >= maximumMissTime)
			{
				DestroyImmediate(gameObject);
			}
		}
	}

	void LateUpdate()
	{
		if(active && !fired)
		{
			// bow.drawn is the blend factor: 0 keeps the arrow at the spawn point, 1 puts it at
			// the draw point, 0.5 halfway between.
			transform.position = Vector3.Lerp(spawnLocation.position, drawLocation.position, bow.drawn);
			transform.rotation = Quaternion.Lerp(spawnLocation.rotation, drawLocation.rotation, bow.drawn);
		}
	}

	void FixedUpdate()
	{
		if(fired && active)
		{
			Quaternion newRotation = transform.rotation;
			// Points the arrow along its velocity each physics step so it tips down as it falls;
			// the rigidbody and transform rotations are both set so they agree.
			newRotation.SetLookRotation(rigid.velocity);
			rigid.rotation = newRotation;
			transform.rotation = newRotation;
		}
	}

	void OnCollisionEnter(Collision c)
	{
		// Only the first contact of a flying arrow counts, because clearing active below blocks
		// later contacts and ends the steering in FixedUpdate.
		if(active && fired)
		{
			startWaitTimer = true;
			// Kinematic stops the arrow where it struck and holds it there.
			rigid.isKinematic = true;
			active = false;
			collided = true;

			//If the arrow has hit the scarecrow
			if(c.collider.tag != "Untagged")
			{
				// Any tagged collider counts as a scarecrow hit; a part message follows only for
				// the four exact tags below.
				Messenger<Transform>.Broadcast("ArrowHitScarecrow", transform);

				CastleSoundPlayer.PlayAtLocation(2, transform.position);

				if(c.collider.tag == "ScarecrowHead")
				{
					Messenger.Broadcast("HitScarecrowHead");
				}
				else if(c.collider.tag == "ScarecrowTorso")
				{
					Messenger.Broadcast("HitScarecrowTorso");
				}
				else if(c.collider.tag == "ScarecrowLeftArm")
				{
					Messenger.Broadcast("HitScarecrowLeftArm");
				}
				else if(c.collider.tag == "ScarecrowRightArm")
				{
					Messenger.Broadcast("HitScarecrowRightArm");
				}
			}
			else
			{
				// Untagged colliders are looked up through their parent, so a parentless collider
				// would throw here.
				TargetCastle target = c.collider.transform.parent.GetComponent<TargetCastle>();

				//If the target is not null then check to see if it is the active target.
				if(target != null && target.active)
				{
					// Example: a small-zone hit on a level 3 target gives 1.5 × 2.0 = 3.0, and a
					// medium-zone hit on level 2 gives 1.2 × 1.5 = 1.8; other levels leave the
					// zone value unchanged.
					float multiplier = 1.0f;

					if(target.gameObject.name == "TargetZoneBig")
					{
						//Hit the outer target. No multipler.
					}
					else if(c.gameObject.name == "TargetZoneMedium")
					{
						multiplier = 1.2f;
					}
					else if(c.gameObject.name == "TargetZoneSmall")
					{
						multiplier = 1.5f;
					}

					if(target.level == 2)
					{
						multiplier *= 1.5f;
					}
					if(target.level == 3)
					{
						multiplier *= 2.0f;
					}

					//We have hit the target, send out the relevant messages.
					Messenger<Transform, float>.Broadcast("ArrowHitTarget", transform, multiplier);
					//Play sound
					CastleSoundPlayer.PlayAtLocation(1, transform.position);

					//Set new state for target.
					target.myState = TargetCastle.TargetState.TransistioningDown;
					// With active cleared, a second arrow that hits this target before it comes
					// back scores nothing.
					target.active = false;
				}
			}
		}
	}

	void OnFired()
	{
		//Only fire if the arrow is actually active.
		if(!active || fired)
		{
			// Every live arrow hears the same "Fired" message, so only the one resting on the bow
			// reacts.
			return;
		}

		//Record where the arrow was fired from.
		locationFiredFrom = Camera.main.transform.position;

		//Make sure the arrow fires from the correct location.
		transform.position = Camera.main.transform.position;
		transform.rotation = Camera.main.transform.rotation;

		ScoreManager.arrowsFired++;

		fired = true;
		trailRenderer.enabled = true;
		// Example: maxPower 40, drawn 0.5 and powerPercentage 1 give 20 along the arrow's forward,
		// which was just matched to the camera, plus 25 from movementSpeed, so 45 in total; an
		// undrawn bow still launches at 25.
		rigid.velocity = transform.TransformDirection(Vector3.forward * bow.maxPower * bow.drawn * bow.powerPercentage);
		rigid.velocity += Camera.main.transform.forward * movementSpeed;

		// Zeroing the bow makes the next arrow start undrawn.
		bow.drawn = 0f;
		bow.drawnAmount = 0f;
	}

	void OnSpawned()
	{
		active = true;

		transform.position = spawnLocation.position;
		transform.rotation = spawnLocation.rotation;

		Quaternion newRotation = transform.rotation;
		// SetLookRotation replaces the whole quaternion, so the copied spawn rotation gives way to
		// a world-forward facing; only the spawn position is kept.
		newRotation.SetLookRotation(Vector3.forward);
		transform.rotation = newRotation;
	}

	void OnDespawned()
	{
		// Clears the flight state and turns physics back on for reuse.
		elaspedWaitTime = 0;
		active = false;
		fired = false;
		rigidbody.isKinematic = false;
	}
}
