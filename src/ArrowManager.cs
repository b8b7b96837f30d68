/*
 * Spawns arrows from the Arrow pool on SpawnArrow and keeps them in a queue, despawning the oldest
 * so the queue holds at most four. A round change despawns all arrows, clears the queue and
 * immediately spawns a fresh one. On Fired, it switches to camera 1 following the current arrow
 * when the current round's followArrow is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ArrowManager : MonoBehaviour {
	public Transform arrow;
	public Transform star;
	public Transform currentArrow;
	public CameraChanger cameraChanger;
	public Player player;
	public GameManager gameManager;
	
	private Queue< Transform > activeArrows = new Queue< Transform >();
	
	// Use this for initialization
	void Start () {
		Messenger.AddListener("SpawnArrow", new Callback(OnSpawnArrow));
		Messenger.AddListener("Fired", new Callback(OnFired));
		//--Unload old arrow, speed up game--\\
		Messenger<Player.Round>.AddListener("RoundChanged", new Callback<Player.Round>( OnRoundChanged ));
	}
	
	void OnDestroy()	{
		Messenger.RemoveListener("SpawnArrow", new Callback(OnSpawnArrow));
		Messenger.RemoveListener("Fired", new Callback(OnFired));
		Messenger<Player.Round>.RemoveListener("RoundChanged", new Callback<Player.Round>( OnRoundChanged ));
	}
	
	private void OnRoundChanged( Player.Round r )	{
		PoolManager.Pools["Arrow"].DespawnAll();
		activeArrows.Clear();
		OnSpawnArrow();
	}
	
	private void OnSpawnArrow()	{
		currentArrow = PoolManager.Pools["Arrow"].Spawn(arrow);
		activeArrows.Enqueue(currentArrow);
		
		
		//--Remove the useless arrows--\\
		if( activeArrows.Count > 4 )	{
			// Queue order is spawn order, so the fifth spawn returns the first arrow to the pool.
			Transform oldestArrow = activeArrows.Dequeue();
			PoolManager.Pools["Arrow"].Despawn(oldestArrow);
		}
		
		Messenger.Broadcast("ArrowSpawned");
	}
	
	private void OnFired()	{
		if( player.levels[player.currentLevel].rounds[player.currentRound].followArrow )	{
			cameraChanger.ChangeToAndFollow(1, currentArrow.transform);
		}
	}
}
