/*
 * Switches among the scene's cameras through a static ChangeTo. ChangeTo uses static copies of the
 * inspector fields, which Start fills, so calls must come after Start has run.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{

    public Camera mainCamera, sceneCamera, uiCamera, bowCamera;

    private static Camera _mainCamera, _sceneCamera, _uiCamera, _bowCamera;

    void Start()
    {
        _mainCamera = mainCamera;
        _sceneCamera = sceneCamera;
        _uiCamera = uiCamera;
        _bowCamera = bowCamera;

        ChangeTo(1);
    }

    public static void ChangeTo(int camera)
    {
        _mainCamera.enabled = false;
        _sceneCamera.enabled = false;
        _uiCamera.enabled = false;
        _bowCamera.enabled = false;


        // 0 shows the main and bow cameras, 1 the scene camera, and any other value none of them;
        // the UI camera stays on in every case.
        switch (camera)
        {
            case 0:
                _mainCamera.enabled = true;
                _bowCamera.enabled = true;
                break;
            case 1:
                _sceneCamera.enabled = true;

                break;
        }
        _uiCamera.enabled = true;

    }

    void Update()
    {

    }
}
