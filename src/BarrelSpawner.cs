/*
 * Fills and clears one numbered set of barrels. On "SpawnBarrels" with its spawnSet number, it
 * takes normal barrels at every barrels marker and exploding ones at every explodingBarrels marker
 * from the "Barrels" pool, and records them in activeBarrels. On "DespawnBarrels" with the same
 * number, it returns them all.
 */
using UnityEngine;
using System.Collections.Generic;

public class BarrelSpawner : MonoBehaviour
{

    public Transform myBarrel, myExplodingBarrel;

    public int spawnSet;
    public List<Transform> barrels, explodingBarrels ;

    /// <summary>
    /// Holds only the barrels this spawner took from the pool, so a despawn returns exactly its own
    /// set.
    /// </summary>
    List<Transform> activeBarrels = new List<Transform>();

    void Start()
    {

        Messenger<int>.AddListener("SpawnBarrels", OnSpawnBarrels);
        Messenger<int>.AddListener("DespawnBarrels", OnDespawnBarrels);
    }

    void OnDestroy()
    {
        Messenger<int>.RemoveListener("SpawnBarrels", OnSpawnBarrels);
        Messenger<int>.RemoveListener("DespawnBarrels", OnDespawnBarrels);
    }

    void Update()
    {
    }

    public void OnDespawnBarrels(int setToDespawn)
    {
        if (spawnSet == setToDespawn)
        {
            foreach (Transform t in activeBarrels)
            {
                PoolManager.Pools["Barrels"].Despawn(t);
            }
            // Cleared after the loop, so a repeated despawn message returns nothing a second time.
            activeBarrels.Clear();
        }
    }

    public void OnSpawnBarrels(int setToSpawn)
    {
        if (spawnSet == setToSpawn)
        {
            foreach (Transform spawnPos in barrels)
            {

                Transform barrel = PoolManager.Pools["Barrels"].Spawn(myBarrel, spawnPos.position, spawnPos.rotation);
                // eulerAngles.x lies between 0 and 360: a marker pitched 30 degrees reads 30 and
                // rolls, and one pitched 10 degrees the other way reads 350 and also rolls.
                if (spawnPos.rotation.eulerAngles.x > 20)
                {
                    Debug.Log("Sending roller message.");
                    barrel.gameObject.SendMessage("SetRolling");
                }
                // Zeroes any motion the reused body carries, so each barrel starts at rest.
                barrel.rigidbody.angularVelocity = Vector3.zero;
                barrel.rigidbody.velocity = Vector3.zero;
                activeBarrels.Add(barrel);
            }
            foreach (Transform spawnPos in explodingBarrels)
            {
                Transform barrel = PoolManager.Pools["Barrels"].Spawn(myExplodingBarrel, spawnPos.position, spawnPos.rotation);
                activeBarrels.Add(barrel);
            }
        }
    }
}
