/*
 * Keeps an apple pinned to targetPosition plus offset until a layer 8 object hits it, then
 * shatters it into pooled pieces and, after maxTimeAfterStruck seconds, broadcasts a ShotScored
 * result. If ignoreTarget is false, the hit scores 10 and the apple's scale is restored. If it is
 * true, the result is -1 and ArrowResetView is also broadcast. Both branches set ignoreTarget back
 * to true, so whoever sets it false, and sets targetPosition, re-arms the apple.
 */
using UnityEngine;

public class Apple : MonoBehaviour {
	public Vector3 offset;
	public Transform targetPosition;
	public GameObject parent;
	public float maxTimeAfterStruck = 2f;
	public int numberOfApplePieces = 4;
	
	public bool ignoreTarget = true;
	
	public bool struck = false;
	private float elapsedTimeAfterStruck;
	
	public Transform applePiece;
	
	private AudioSource appleAudio;
	public AudioClip appleClip;
	
	// Use this for initialization
	void Start () {
		appleAudio = GameObject.Find("CharacterAudioSource").GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		if( !ignoreTarget && !struck )	{
			if( targetPosition != null )	{
				transform.position = targetPosition.position + offset;
			}
		}
		
		
		if( struck )	{
			//--If struck, reset in maxTimeAfterStruck seconds--\\
			elapsedTimeAfterStruck += Time.deltaTime;
			if( elapsedTimeAfterStruck >= maxTimeAfterStruck )	{
				elapsedTimeAfterStruck = 0;
				struck = false;
				
				if( !ignoreTarget )	{
					Messenger<int>.Broadcast( "ShotScored", 10 );
					transform.localScale = new Vector3( 1,1,1 );
				}	else	{
					Messenger<int>.Broadcast( "ShotScored", -1 );
					Messenger.Broadcast("ArrowResetView");
				}
				ignoreTarget = true;
			}
		}
	}
	
	void OnCollisionEnter( Collision c )	{
		if( struck )	{
			return;
		}
		
		// Only the first contact point is read, and its object must carry an Arrow component:
		// bonusScored is set on it even when the apple is ignoring its target.
		if( c.contacts[0].otherCollider.gameObject.layer == 8 && !struck )	{
			c.contacts[0].otherCollider.gameObject.GetComponent<Arrow>().bonusScored = true;
			if( !ignoreTarget )	{
				
				appleAudio.PlayOneShot( appleClip );
				
				// Scaling to zero hides the apple while the pieces fly; only the scored branch in
				// Update restores it.
				transform.localScale = Vector3.zero;
				
				for( int i=0; i<numberOfApplePieces; ++i )	{
					Transform appleP = PoolManager.Pools["Arrow"].Spawn( applePiece );
					
					appleP.position = targetPosition.position;
					appleP.rotation = Random.rotation;
					appleP.rigidbody.isKinematic = false;
					appleP.rigidbody.AddForce( Random.value * 600 - 300, 300, Random.value * 300 );
					appleP.rigidbody.AddTorque( Random.value * 600 - 300, 300, Random.value * 300 );
				}
			}
			struck = true;
			//--Set struck to true--\\
		}
	}
}
