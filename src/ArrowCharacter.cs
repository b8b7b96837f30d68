/*
 * A character that carries the shared apple on its head. On spawn it moves to CharacterSpawn and
 * re-arms the Apple to follow its head and score. When a layer 8 object enters its trigger, it
 * plays one of two random hit sounds and sets apple.ignoreTarget, so the apple stops following and
 * any pending apple hit counts as -1. It then swaps itself for a ragdoll posed like it and
 * despawns every pooled character; a round change despawns them too.
 */
using UnityEngine;

public class ArrowCharacter : MonoBehaviour {
	public Transform vargamragdoll;
	public bool killed = false;
	public Transform head;
	
	private Transform spawnLocation;
	private Apple apple;
	
	public AudioClip hit1;
	public AudioClip hit2;
	private AudioSource audioSource;
	
	void Awake()	{
		spawnLocation = GameObject.Find("CharacterSpawn").transform;
		apple = GameObject.Find("Apple").GetComponent<Apple>();
		
		audioSource = GameObject.Find("CharacterAudioSource").GetComponent<AudioSource>();
	}
	
	// Use this for initialization
	void Start () {
		animation.wrapMode = WrapMode.Loop;
		
		Messenger<Player.Round>.AddListener("RoundChanged", new Callback<Player.Round>( OnRoundChanged ));
	}
	
	void OnDestroy()	{
		Messenger<Player.Round>.RemoveListener("RoundChanged", new Callback<Player.Round>( OnRoundChanged ));
	}
	
	/// <summary>
	/// Recursively copies world position and rotation from source to destination, matching children
	/// by name; destination children with no same-named source child keep their pose.
	/// </summary>
	void metcopytransforms(Transform varpsource, Transform varpdestination)
    {
        varpdestination.position = varpsource.position;
        varpdestination.rotation = varpsource.rotation;
 
        foreach (Transform varpchild in varpdestination)
        {
            Transform varsource = varpsource.Find(varpchild.name);
            if (varsource)
                metcopytransforms(varsource, varpchild);
        }
    }
 
    public void metgoragdoll()
    {
        // The ragdoll is announced before its bones are posed.
        Transform varsink = Instantiate(vargamragdoll, transform.position, transform.rotation) as Transform;
        Messenger<GameObject>.Broadcast("RagdollCreated", varsink.gameObject);
        metcopytransforms(transform, varsink);
    }

	void OnSpawned()	{
		transform.position = spawnLocation.position;
		transform.rotation = spawnLocation.rotation;
		
		apple.ignoreTarget = false;
		apple.targetPosition = head;
		apple.parent = this.gameObject;
		apple.struck = false;
		
		apple.gameObject.transform.rotation = Quaternion.identity;
		apple.rigidbody.velocity = Vector3.zero;
	}
	
	void OnDespawned()	{
		killed = false;
	}
	
	private void OnRoundChanged( Player.Round r )	{
		PoolManager.Pools["Character"].DespawnAll();
	}
	
	void OnTriggerEnter( Collider c )	{
		if( killed )	{
			return;
		}
		
		if( c.gameObject.layer == 8 )	{
			if( Random.value > 0.5f )	{
				audioSource.PlayOneShot(hit1);
			}	else	{
				audioSource.PlayOneShot(hit2);
			}
			
			killed = true;
			apple.ignoreTarget = true;
			
			metgoragdoll();
			PoolManager.Pools["Character"].DespawnAll();
		}
	}
}
