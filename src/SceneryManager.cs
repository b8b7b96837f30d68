/*
 * Recycles scenery. Each frame, the first active part whose z has passed -600 is destroyed and
 * replaced by a copy of the first prefab placed 1000 units ahead of it, at x -256 and y -1. E.g. a
 * part removed at z -601 is replaced at z 399.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneryManager : MonoBehaviour {
	public List<Transform> sceneryPrefabs;
	public List<Transform> activeSceneryParts = new List< Transform >();
	private float positionZ = -200;
	
	private Transform toRemove;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		toRemove = null;
		foreach( Transform tr in activeSceneryParts )	{
			if( tr.position.z < -600 )	{
				toRemove = tr;
				positionZ = tr.position.z + 500;
				break;
			}
		}
		if( toRemove != null )	{
			activeSceneryParts.Remove( toRemove );
			DestroyImmediate( toRemove.gameObject );
			
			Transform tr = Instantiate( sceneryPrefabs[0],
										new Vector3( -256, -1, 500 + positionZ ),
										sceneryPrefabs[0].rotation ) as Transform;
			activeSceneryParts.Add( tr );
		}
	}
}
