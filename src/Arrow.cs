/*
 * Drives one pooled arrow through a shot. While active and unfired, it sits between ArrowSpawn and
 * ArrowDrawPoint according to bow.drawn; the Fired message launches it, and FixedUpdate adds wind
 * and turns it along its velocity. A collision, or a BoundaryHit for this object, ends the flight.
 * A ring score is broadcast 0.1 s after a collision, from the arrow point's distance to the
 * TargetCenter object, and a wait timer then broadcasts ArrowResetView and returns to the game
 * camera. OnSpawned and OnDespawned set and clear the shot state, so arrows must come from the
 * pool to fly.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
	private Transform spawnLocation;
	private Transform drawLocation;
	public Transform arrow;
	private Rigidbody rigid;
	
	private bool active;
	private bool fired;
	
	public Bow bow;
	
	public float rotationSpeed;
	
	public float maximumWaitTime = 3f;
	private float elaspedWaitTime;
	private bool startWaitTimer;
	
	private float elapsedMissTime;
	public float maximumMissTime = 3f;
	
	
	
	private WindManager wind;
	public Transform target;
	
	public Transform arrowPoint;
	public float distanceFromTarget;
	
	public bool bonusArrow;
	public bool bonusScored;
	
	//--Distances from the target center for scoring--\\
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
	
	private bool collided;
	private float elapsedAfterCollision;
	private Collision myC;
	
	private Arrow scoringArrow;
	
	private CameraChanger cameraChanger;
	
	// Use this for initialization
	void Awake () {
		
		spawnLocation = GameObject.Find("ArrowSpawn").transform;
		drawLocation = GameObject.Find("ArrowDrawPoint").transform;
		bow = (Bow)FindObjectOfType( typeof( Bow ));
		cameraChanger = (CameraChanger)FindObjectOfType( typeof( CameraChanger ));
		wind = (WindManager)FindObjectOfType(  typeof( WindManager ));
		
		target = GameObject.FindGameObjectWithTag("TargetCenter" ).transform;
	}
	
	void Start()	{
		rigid = rigidbody;
		
		// Every pooled arrow hears Fired, but OnFired acts only for an arrow that is active and
		// not yet fired, so just the nocked one launches.
		Messenger.AddListener( "Fired", new Callback( OnFired ));
		Messenger<GameObject>.AddListener( "BoundaryHit", new Callback<GameObject>( OnBoundaryHit ));
	}
	
	void OnDestroy()	{
		Messenger.RemoveListener( "Fired", new Callback( OnFired ));
		Messenger<GameObject>.RemoveListener( "BoundaryHit", new Callback<GameObject>( OnBoundaryHit ));
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 arrowPointVector = arrowPoint.position;
		
		distanceFromTarget = Vector3.Distance( arrowPointVector, target.position );
		
		
		if( collided )	{
			//--DEbounce, since OnCollisionEnter gets called more than once--\\
			elapsedAfterCollision += Time.deltaTime;
			if( elapsedAfterCollision >= 0.1 )	{
				
				elapsedAfterCollision = 0f;
				collided = false;
				
				float distance = Vector3.Distance( arrowPointVector, target.transform.position );
				string distanceString = string.Empty;
				int scoringNumber = 0;
				
				// Rings are tested from the smallest radius outward, so the thresholds must stay
				// ascending. E.g. a distance of 0.30 passes neither bullseye (0.1755) nor s9
				// (0.2343) but is within s8 (0.3137), scoring 8; beyond s1 the score stays 0.
				if( distance <= bullseye )	{
					//--Bullseye!--\\
					distanceString = "10!";
					scoringNumber = 10;
				}	else if( distance <= s9 )	{
					distanceString = "9!";
					scoringNumber = 9;
				}	else if( distance <= s8 )	{
					distanceString = "8!";
					scoringNumber = 8;
				}	else if( distance <= s7 )	{
					distanceString = "7!";
					scoringNumber = 7;
				}	else if( distance <= s6 )	{
					distanceString = "6!";
					scoringNumber = 6;
				}	else if( distance <= s5 )	{
					distanceString = "5!";
					scoringNumber = 5;
				}	else if (distance <= s4 )	{
					scoringNumber = 4;
				}	else if( distance <= s3 )	{
					scoringNumber = 3;
				}	else if ( distance <= s2 )	{
					scoringNumber = 2;
				}	else if ( distance <= s1 )	{
					scoringNumber = 1;
				}
				
				
				// Bonus arrows skip the ring score; their result comes from the apple or from the
				// miss timer below.
				if( !bonusArrow )	{
					Messenger<int>.Broadcast( "ShotScored", scoringNumber );
					if( scoringNumber > 0 )	{
						SoundPlayer.Play( 4 );
					}
				}
			}
		}
		
		
		if( startWaitTimer )	{
			// Time spent outside the Playing state does not count toward maximumWaitTime.
			if( GameManager.State == GameManager.GameState.Playing )	{
				elaspedWaitTime += Time.deltaTime;
			}
			if( elaspedWaitTime > maximumWaitTime )	{
				Messenger.Broadcast("ArrowResetView");
				startWaitTimer = false;
				elaspedWaitTime = 0f;
				cameraChanger.ChangeTo((int) MainCamera.GameCamera);
			}
		}
		
		
		// A fired bonus arrow that no apple has marked within maximumMissTime counts as a miss
		// (-1). Setting bonusScored stops this from repeating, and clearing startWaitTimer keeps
		// the wait timer from sending a second reset.
		if( fired && bonusArrow && !bonusScored )	{
			elapsedMissTime += Time.deltaTime;
			if( elapsedMissTime >= maximumMissTime )	{
				Messenger<int>.Broadcast( "ShotScored", -1 );
				Messenger.Broadcast("ArrowResetView");
				bonusScored = true;
				startWaitTimer = false;
				elaspedWaitTime = 0f;
				elapsedMissTime = 0f;
			}
		}
		
		if( !active )	{
			return;
		}
		
		
		if( active && !fired )	{
			// bow.drawn acts as a 0 to 1 factor: 0 keeps the arrow at the spawn point and 1 puts
			// it at the draw point.
			transform.position = Vector3.Lerp( spawnLocation.position, drawLocation.position, bow.drawn );
			transform.rotation = spawnLocation.rotation;
		}
	}
	
	public float GetDistance( Vector3 fromPosition )	{
		return Vector3.Distance( fromPosition, target.position );
	}
	
	void FixedUpdate()	{
		if( fired && active )	{
			rigid.AddForce( wind.velocity );
			
			Quaternion targetRotation = transform.rotation;
			targetRotation.SetLookRotation( rigid.velocity );
			rigid.rotation = targetRotation;
			
			//Slerping causes issues with shaking the device. Actually, disabling Slerping makes shaking the device smoother!
			transform.rotation = targetRotation;
		}
	}
	
	private void OnBoundaryHit( GameObject go )	{
		if( active )	{
			if( gameObject == go )	{
				startWaitTimer = true;
				active = false;
				Messenger<int>.Broadcast( "ShotScored", 0 );
			}
		}
	}
	
	void OnCollisionEnter( Collision c )	{
		if ( active && fired )	{
			SoundPlayer.Play( 3 );
			startWaitTimer = true;
			// Going kinematic leaves the arrow stuck where it hit, so arrowPoint stays put for the
			// delayed scoring in Update.
			rigid.isKinematic = true;
			active = false;
			
			collided = true;
			
			Quaternion targetRotation = transform.rotation;
			Vector3 euler = targetRotation.eulerAngles;
			transform.rotation = Quaternion.Euler( euler );
		}
	}
	
	private void OnFired()	{
		if( !active || fired )	{
			return;
		}
		
		fired = true;
		// Launch speed along local forward is maxPower × drawn × powerPercentage, e.g. 40 × 0.5 ×
		// 1 = 20 units per second; the bow's draw values are zeroed only after this read.
		rigid.velocity = transform.TransformDirection( new Vector3( 0, 0, bow.maxPower * bow.drawn * bow.powerPercentage ));
		
		bow.drawn = 0f;
		bow.drawnAmount = 0f;
	}
	
	void OnSpawned()	{
		active = true;
		
		transform.position = spawnLocation.position;
		transform.rotation = spawnLocation.rotation;
		
		Quaternion targetRotation = transform.rotation;
		targetRotation.SetLookRotation( Vector3.forward );
		rigidbody.rotation = targetRotation;
		transform.rotation = targetRotation;
	}
	
	void OnDespawned()	{
		elaspedWaitTime = 0f;
		elapsedMissTime = 0f;
		bonusArrow = false;
		active = false;
		fired = false;
		bonusScored = false;
		rigidbody.isKinematic = false;
	}
}
