/*
 * Moves a scene camera endlessly around a loop of waypoints while it is enabled, and switches
 * cameras at game start and end. Start links the waypoint transforms into a circular chain whose
 * last entry points back to the first. Update eases the camera toward the current waypoint and
 * moves on to the next once it is close enough. Enabling and disabling swap this camera with the
 * main camera, and the UI camera stays on either way.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneCamera : MonoBehaviour
{
    [System.Serializable]
    public class WaypointDestination
    {
        public Transform destination;
        public WaypointDestination nextWaypoint;

        public WaypointDestination()
        {
        }
    }

    public float speed;
    public float distanceToChangeToNewCamera;
    public WaypointDestination currentDestination;

    public List<Transform> waypoints = new List<Transform>();
    public List<WaypointDestination> destinations = new List<WaypointDestination>();

    public Camera mainCamera, uiCamera;
    private Camera myCamera;

    public CameraChanger cameraChanger;

    private void Start()
    {
        myCamera = camera;

        // Needs at least one waypoint; with none, destinations[0] below throws.
        for (int i = 0; i < waypoints.Count; i++)
        {
            var dest = new WaypointDestination();
            dest.destination = waypoints[i];
            destinations.Add(dest);
        }
        for (int i = 0; i < waypoints.Count; i++)
        {
            if (i < waypoints.Count - 1)
            {
                destinations[i].nextWaypoint = destinations[i + 1];
            }
            else
            {
                // The last destination links back to the first, closing the loop so Update always
                // has a next waypoint.
                destinations[i].nextWaypoint = destinations[0];
            }
        }
        currentDestination = destinations[0];

        Messenger<int>.AddListener("GameStarted", OnGameStart);
        Messenger.AddListener("GameCompleted", OnGameComplete);
    }

    private void OnDestroy()
    {
        Messenger<int>.RemoveListener("GameStarted", OnGameStart);
        Messenger.RemoveListener("GameCompleted", OnGameComplete);
    }

    public void OnGameStart(int gameLevel)
    {
        cameraChanger.ChangeTo((int)MainCamera.GameCamera);
    }

    public void OnGameComplete()
    {
        // Calls ChangeTo twice and ends on the main menu camera.
        cameraChanger.ChangeTo((int)MainCamera.GameCamera);
        cameraChanger.ChangeTo((int)MainCamera.MainMenuCamera);
    }

    public void DisableSceneCamera()
    {
        camera.enabled = false;
        mainCamera.enabled = true;
        uiCamera.enabled = true;
    }

    public void EnableSceneCamera()
    {
        camera.enabled = true;
        mainCamera.enabled = false;
        uiCamera.enabled = true;
    }

    private void Update()
    {
        if (!myCamera.enabled)
            return;
        Transform cam = camera.transform;
        Vector3 currentPosition = cam.position;
        Quaternion currentRotation = cam.rotation;
        Vector3 destinationPosition = currentDestination.destination.position;
        Quaternion destinationRotation = currentDestination.destination.rotation;

        float t = Time.deltaTime;
        // A frame of 0.3 s or longer moves the camera not at all rather than making it jump.
        if (t >= .3)
            t = 0;

        // Each frame covers the fraction t * speed of the remaining gap, so motion slows near the
        // target and never quite arrives. For example, speed 2 with a 0.02 s frame closes 4% of
        // the gap. For that reason, arrival is judged by distanceToChangeToNewCamera, which must
        // be above 0.
        Vector3 newPosition = Vector3.Lerp(currentPosition, destinationPosition, t * speed);
        Quaternion newRotation = Quaternion.Lerp(currentRotation, destinationRotation, t * speed);
        cam.position = newPosition;
        cam.rotation = newRotation;
        if (Vector3.Distance(cam.position, currentDestination.destination.position) <
            distanceToChangeToNewCamera)
        {
            currentDestination = currentDestination.nextWaypoint;
        }
    }
}
