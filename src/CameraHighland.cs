/*
 * Keeps the camera at a fixed offset from the rider, applied after the rider moves.
 */
using UnityEngine;

public class CameraHighland : MonoBehaviour {

    public Transform targetRider;
    public Vector3 positionOffset;
	void Start () {
	}
	
	void LateUpdate () {
        transform.position = targetRider.position+positionOffset;
   
	}
}
