/*
 * Switches among a list of cameras, leaving one of them enabled together with the UI camera, and
 * can place a camera at a stored location or make it track a transform each frame. It also reacts
 * to bow messages: while drawing, it narrows the first-person field of view and cuts touch
 * sensitivity to a tenth, and on release or cancel it restores both. Following stops on any
 * ChangeTo call or BoundaryHit.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraChanger : MonoBehaviour {
	public List<GameObject> cameraLocations;
	public List<Camera> allCameras;
	
	public Camera uiCamera;
	public Camera dynamicCamera;
	public Camera firstPersonCamera;
	public Vector3 followVectorOffset;
	
	public float maximumFOV = 60f;
	public float fovZoomAmount = 20f;
	
	
	private bool following;
	private Transform target;
	
	private Camera currentCamera;
	public SmoothMouseLook sml;
	
	private float baseSensitivity;
	
	// Use this for initialization
	void Start () {
		// All cameras start off, then the main menu camera (index 3) and the UI camera are enabled,
		// so allCameras needs at least four entries.
		foreach( Camera c in allCameras )	{
			c.enabled = false;
		}
		allCameras[(int) MainCamera.MainMenuCamera].enabled = true;
		uiCamera.enabled = true;
		
		Messenger<float, float>.AddListener( "Drawing", new Callback<float, float>( OnDrawing ));
		Messenger.AddListener("DrawingCancelled", new Callback(OnDrawingCancelled));
		Messenger.AddListener( "Released", new Callback(OnRelease));
		Messenger<GameObject>.AddListener( "BoundaryHit", new Callback<GameObject>( OnBoundaryHit ));
		
		// The starting X sensitivity is stored as the base for both axes, so Y is restored to the
		// X value rather than its own.
		baseSensitivity = sml.touchSensitivityX; 
	}
	
	void OnDestroy()	{
		Messenger<float, float>.RemoveListener( "Drawing", new Callback<float, float>( OnDrawing ));
		Messenger.RemoveListener("DrawingCancelled", new Callback(OnDrawingCancelled));
		Messenger.RemoveListener( "Released", new Callback(OnRelease));
		Messenger<GameObject>.RemoveListener( "BoundaryHit", new Callback<GameObject>( OnBoundaryHit ));
	}
	
	private void OnBoundaryHit( GameObject go )	{
		following = false;
	}
	
	private void OnDrawing( float drawnPercentage, float driftPercentage )	{
		
		// The FOV shrinks linearly with the draw: with the defaults 60 and 20, a half draw gives
		// 60 − 20 × 0.5 = 50 degrees and a full draw gives 40.
		float fovChange = fovZoomAmount * drawnPercentage;
		float finalFov = maximumFOV - fovChange;
		firstPersonCamera.fieldOfView = finalFov;
		
		sml.touchSensitivityX = baseSensitivity * 0.1f;
		sml.touchSensitivityY = baseSensitivity * 0.1f;
	}
	
	private void OnDrawingCancelled()	{
		firstPersonCamera.fieldOfView = maximumFOV;
		sml.touchSensitivityX = baseSensitivity;
		sml.touchSensitivityY = baseSensitivity;
	}
	
	private void OnRelease()	{
		firstPersonCamera.fieldOfView = maximumFOV;
		sml.touchSensitivityX = baseSensitivity;
		sml.touchSensitivityY = baseSensitivity;
	}
	
	public void ChangeToAndFollow(int cameraIndex, Transform _target )	{
		ChangeTo(cameraIndex);
		// ChangeTo clears following, so the target and the flag must be set after it.
		Camera c = allCameras[ cameraIndex ];
		
		target = _target;
		currentCamera = c;
		following = true;
	}
	
	public void ChangeTo( int index )	{
		following = false;
		
		foreach( Camera c in allCameras )	{
			c.enabled = false;
		}
		
		allCameras[index].enabled = true;
		uiCamera.enabled = true;
	}
	
	public void ChangeToAndSetLocation( int cameraIndex, int locationIndex )	{
		ChangeTo(cameraIndex);
		Camera c = allCameras[ cameraIndex ];
		GameObject go = cameraLocations[ locationIndex ];
		
		c.transform.rotation = go.transform.rotation;
		c.transform.position = go.transform.position;
	}
	
	public void SetLocation( int cameraIndex, int locationIndex )	{
		Camera c = allCameras[ cameraIndex ];
		GameObject go = cameraLocations[ locationIndex ];
		
		c.transform.rotation = go.transform.rotation;
		c.transform.position = go.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if( following )	{
			// The offset is added in world space while the rotation is copied from the target, so
			// the camera does not orbit with the target's turns.
			currentCamera.transform.position = target.transform.position + followVectorOffset;
			currentCamera.transform.rotation = target.transform.rotation;
		}
	}
}
