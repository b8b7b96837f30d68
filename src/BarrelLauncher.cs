/*
 * Spawns a barrel from the "Barrels" pool every launchDelay seconds between the "BeginLaunching"
 * and "StopLaunching" messages, and flings each one with an explosion force.
 */
using UnityEngine;

public class BarrelLauncher : MonoBehaviour {

    public Transform normalBarrel, explodingBarrel;
    public float launchDelay;
    float launchElapsed;
    bool launching;

	void Start () {
        Messenger.AddListener("BeginLaunching", OnBeginLaunching);
        Messenger.AddListener("StopLaunching", OnStopLaunching);
	}

    void OnDestroy()
    {
        Messenger.RemoveListener("BeginLaunching", OnBeginLaunching);
        Messenger.RemoveListener("StopLaunching", OnStopLaunching);
    }


    void OnBeginLaunching()
    {
        launching = true;
        // Restarting from zero means the first barrel comes one full launchDelay after the start
        // message.
        launchElapsed = 0;
    }

    void OnStopLaunching()
    {
        launching = false;
    }

	void Update () {
        if (!launching)
            return;

        launchElapsed += Time.deltaTime;
        if (launchElapsed >= launchDelay)
        {
            launchElapsed = 0;
            Transform barrel = PoolManager.Pools["Barrels"].Spawn(normalBarrel, transform.position, transform.rotation);
            barrel.SendMessage("SetArrowMustStrike");
            // Force 1000 from a point 2 units along +X and 2 below the launcher, radius 50, so the
            // barrel is pushed upward and toward -X.
            barrel.rigidbody.AddExplosionForce(1000, transform.position + new Vector3(2,-2,0), 50);
        }
	}
}
