using UnityEngine;

/// <summary>
/// Holds no logic of its own; Start and Update are empty.
/// </summary>
public class TargetRiding : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
