/*
 * Switches among the scene, first-person and completion cameras, and narrows the first-person view
 * and slows look sensitivity while the bow is drawn. Start copies the Inspector cameras into
 * static fields, so ChangeCamera only works from other classes once this Start has run. The
 * sensitivities read in Start are the baseline that release and cancel restore.
 */
using UnityEngine;

public class CastleCameraChanger : MonoBehaviour
{
	public Camera firstPersonCamera;
	public CastleSmoothMouseLook sml;

	float baseSensitivity;
	float baseMouseSensitivity;

	public Camera _uiCamera;
	public Camera _sceneCamera;
	public Camera _fpsCamera;
	public Camera _completeCamera;

	public static Camera uiCamera;
	public static Camera sceneCamera;
	public static Camera fpsCamera;
	public static Camera completeCamera;

	public float maximumFOV = 60f;

	public float fovZoomAmount = 20f;

	void Start()
	{
		Messenger<float, float>.AddListener("Drawing", OnDrawing);
		Messenger.AddListener("DrawingCancelled", OnDrawingCancelled);
		Messenger.AddListener("Released", OnRelease);
		// Only the X values are saved as the baseline; both axes are later set from them.
		baseSensitivity = sml.touchSensitivityX;
		baseMouseSensitivity = sml.sensitivityX;

		uiCamera = _uiCamera;
		sceneCamera = _sceneCamera;
		fpsCamera = _fpsCamera;
		completeCamera = _completeCamera;

		// 1 selects the scene camera, 2 first person and 3 the completion view; any other value
		// leaves only the UI camera on.
		ChangeCamera(1);
	}

	void OnDestroy()
	{
		Messenger<float, float>.RemoveListener("Drawing", OnDrawing);
		Messenger.RemoveListener("DrawingCancelled", OnDrawingCancelled);
		Messenger.RemoveListener("Released", OnRelease);
	}

	public static void ChangeCamera(int cam)
	{
		//Turn them off

		uiCamera.enabled = false;

		sceneCamera.enabled = false;
		fpsCamera.enabled = false;
		completeCamera.enabled = false;

		switch(cam)
		{
			case 1:
			{
				sceneCamera.enabled = true;
				break;
			}
			case 2:
			{
				fpsCamera.enabled = true;
				break;
			}
			case 3:
			{
				completeCamera.enabled = true;
				break;
			}
		}

		// The UI camera is turned back on last, so it stays on whichever case ran.
		uiCamera.enabled = true;
	}

	void Update()
	{

	}

	void OnDrawing(float drawnPercentage, float driftPercentage)
	{
		// With the defaults 60 and 20, a half draw gives 60 − 10 = 50 degrees and a full draw
		// gives 40.
		float zoomAmount = fovZoomAmount * drawnPercentage;
		float fov = maximumFOV - zoomAmount;

		firstPersonCamera.fieldOfView = fov;

		// While drawing, touch sensitivity is halved and mouse sensitivity drops to a fifth.
		sml.touchSensitivityX = baseSensitivity * 0.5f;
		sml.touchSensitivityY = baseSensitivity * 0.5f;
		sml.sensitivityX = baseMouseSensitivity * 0.2f;
		sml.sensitivityY = baseMouseSensitivity * 0.2f;
	}

	void OnDrawingCancelled()
	{
		Debug.Log("Draw cancel found.");
		firstPersonCamera.fieldOfView = maximumFOV;

		sml.touchSensitivityX = baseSensitivity;
		sml.touchSensitivityY = baseSensitivity;
		sml.sensitivityX = baseMouseSensitivity;
		sml.sensitivityY = baseMouseSensitivity;
	}

	void OnRelease()
	{
		// Release and cancel restore the same full field of view and baseline sensitivities.
		firstPersonCamera.fieldOfView = maximumFOV;
		sml.touchSensitivityX = baseSensitivity;
		sml.touchSensitivityY = baseSensitivity;
		sml.sensitivityX = baseMouseSensitivity;
		sml.sensitivityY = baseMouseSensitivity;
	}
}
