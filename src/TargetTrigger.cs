using UnityEngine;

public class TargetTrigger : MonoBehaviour {

	public CameraChanger cameraChanger;

	public float resetTime;

	public int cameraIndex;
	public int locationIndex;

	bool triggered;
	float triggeredTime;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider c) {
		// Any collider entering switches the camera to cameraIndex at locationIndex.
		cameraChanger.ChangeToAndSetLocation(cameraIndex, locationIndex);
	}
}
