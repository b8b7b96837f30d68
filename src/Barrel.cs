using UnityEngine;

/// <summary>
/// A pooled barrel: it may roll down its slope and breaks once when an arrow strikes it. A launched
/// barrel (SetArrowMustStrike) goes back to the pool through DespawnBarrel; a barrel of a spawner's
/// set goes back with its set.
/// </summary>
public class Barrel : MonoBehaviour
{
    public bool exploding;
    public float rollSpeed = 4f;

    private bool rolling;
    private bool arrowMustStrike;
    private bool broken;
    private float brokenTime;
    private Vector3 downhill;

    private void OnSpawned()
    {
        rolling = false;
        arrowMustStrike = false;
        broken = false;
        brokenTime = 0;
    }

    private void SetRolling()
    {
        downhill = transform.forward;
        downhill.y = 0;
        downhill = downhill.normalized;
        rolling = true;
    }

    private void SetArrowMustStrike()
    {
        arrowMustStrike = true;
    }

    private void FixedUpdate()
    {
        if (rolling)
        {
            Vector3 v = downhill * rollSpeed;
            v.y = rigidbody.velocity.y;
            rigidbody.velocity = v;
        }
    }

    private void Update()
    {
        if (!broken || !arrowMustStrike)
            return;
        // A launched barrel's parts are left to fall for BarrelParts.waitForDestroy seconds before the
        // pool takes it back.
        brokenTime += Time.deltaTime;
        if (brokenTime >= GetComponent<BarrelParts>().waitForDestroy)
        {
            broken = false;
            Messenger<Transform>.Broadcast("DespawnBarrel", transform);
        }
    }

    private void OnCollisionEnter(Collision c)
    {
        if (broken)
            return;
        if (c.gameObject.GetComponent<ArrowRiding>() != null)
        {
            broken = true;
            rolling = false;
            Messenger.Broadcast(exploding ? "TargetDestroyedExploding" : "TargetDestroyed");
        }
        else if (arrowMustStrike)
        {
            Messenger<Transform>.Broadcast("DespawnBarrel", transform);
        }
    }
}
