/*
 * Tilts this cart when a "RollBarrels" message names its waypoint, and returns barrels to the
 * "Barrels" pool on request.
 */
using UnityEngine;

public class BarrelCart : MonoBehaviour {
    public int myWaypoint;

    void Start()
    {
        Messenger<int>.AddListener("RollBarrels", OnRollBarrels);
        Messenger<Transform>.AddListener("DespawnBarrel", OnDespawnBarrel);
    }

    void OnDestroy()
    {
        Messenger<int>.RemoveListener("RollBarrels", OnRollBarrels);
        Messenger<Transform>.RemoveListener("DespawnBarrel", OnDespawnBarrel);
    }

    void Update()
    {
    }

    void OnRollBarrels(int waypoint)
    {
        if (waypoint == myWaypoint)
        {
            // Turns the cart 20 degrees about local Z on each matching message.
            transform.Rotate(new Vector3(0, 0, -20));
        }
    }

    void OnDespawnBarrel(Transform t)
    {
        PoolManager.Pools["Barrels"].Despawn(t);
    }

}
