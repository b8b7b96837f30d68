/*
 * Turns each waypoint callback into a Messenger broadcast of the same event, passing waypoint and
 * spawn-set numbers through unchanged; reaching the run end broadcasts GameComplete.
 */
using UnityEngine;

public class WaypointMessages : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void OnBeginLaunching()	{
		Messenger.Broadcast("BeginLaunching");
	}
	
	private void OnStopLaunching()	{
		Messenger.Broadcast("StopLaunching");
	}
	
	private void TriggerRollingBarrels( int waypoint )	{
		Messenger<int>.Broadcast( "RollBarrels", waypoint );
	}
	
	private void SpawnBarrels( int spawnSet )	{
		Messenger<int>.Broadcast( "SpawnBarrels", spawnSet );
	}
	
	private void DespawnBarrels( int spawnSet )	{
		Messenger<int>.Broadcast( "DespawnBarrels", spawnSet );
	}
	
	private void OnRunEnd()	{
		Messenger.Broadcast( "GameComplete" );
	}
}
