using UnityEngine;

public class SceneryPart : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void LateUpdate()	{
		// Translate uses local axes. The speed is 15 units per second whatever the frame rate.
		transform.Translate( Vector3.forward * ( 15f * Time.deltaTime ) );
	}
}
