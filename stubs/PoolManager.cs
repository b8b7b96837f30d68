// Stand-in for the PoolManager plug-in: named pools that reuse inactive copies of a prefab and
// tell them OnSpawned and OnDespawned.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each SpawnPool registers under its poolName on Awake. Spawn reactivates an inactive copy of the
/// prefab or makes a new one, and Despawn sends OnDespawned and then deactivates.
/// </summary>
public static class PoolManager
{
    public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
}

public class SpawnPool : MonoBehaviour
{
    public string poolName;
    readonly List<(Transform prefab, Transform instance)> instances = new List<(Transform, Transform)>();

    void Awake() => PoolManager.Pools[poolName] = this;

    public Transform Spawn(Transform prefab) => Spawn(prefab, prefab.position, prefab.rotation);

    public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
    {
        instances.RemoveAll(i => i.instance == null);
        foreach ((Transform from, Transform instance) in instances)
            if (from == prefab && !instance.gameObject.activeSelf)
            {
                instance.position = position;
                instance.rotation = rotation;
                instance.gameObject.active = true;
                instance.SendMessage("OnSpawned");
                return instance;
            }
        var made = (Transform)Instantiate(prefab, position, rotation);
        instances.Add((prefab, made));
        made.SendMessage("OnSpawned");
        return made;
    }

    public void Despawn(Transform instance)
    {
        if (instance == null || !instance.gameObject.activeSelf) return;
        instance.SendMessage("OnDespawned");
        instance.gameObject.active = false;
    }

    public void DespawnAll()
    {
        foreach ((Transform prefab, Transform instance) in instances.ToArray()) Despawn(instance);
    }
}
