/*
 * Keeps the pieces of a breakable barrel ready for reuse by the pool. It records each part's pose,
 * lets the parts move freely while spawned, and snaps them back and freezes them when despawned.
 */
using UnityEngine;
using System.Collections.Generic;

public class BarrelParts : MonoBehaviour {

    public List<Transform> parts;
    public struct BarrelConfig
    {
        public Vector3 position;
        public Quaternion rotation;

        public BarrelConfig(Vector3 p, Quaternion r)
        {
            position = p;
            rotation = r;


        }
    }
    /// <summary>
    /// Keyed by part transform; Awake adds one entry per part, so a part listed twice throws on the
    /// second Add.
    /// </summary>
    public Dictionary<Transform, BarrelConfig> startingPositions = new Dictionary<Transform, BarrelConfig>();
    public int waitForDestroy;

    void Awake()
    {
        foreach (Transform part in parts)
        {
            startingPositions.Add(part, new BarrelConfig(part.position, part.rotation));
        }

    }
    void Start()
    {
	}

    void OnSpawned()
    {
        // set new starting positions, in case the barrel has been moved by spawner 
        foreach (Transform part in parts)
        {
            startingPositions[part] = new BarrelConfig(part.position,part.rotation); 
            // Parts are dynamic only while spawned; OnDespawned makes them kinematic again.
            part.rigidbody.isKinematic = false;
        }

    }
    void OnDespawned()
    {
        foreach (Transform part in parts)
        {
            // Velocities are cleared before the pose is reset, so the restored part is at rest
            // when it is next spawned.
            part.rigidbody.velocity = Vector3.zero;
            part.rigidbody.angularVelocity = Vector3.zero;
            part.transform.position = startingPositions[part].position;
            part.transform.rotation = startingPositions[part].rotation;
            part.rigidbody.isKinematic = true;
        }
    }


	void Update () {
	}
}
