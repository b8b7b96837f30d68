/*
 * Drives a target that flips up, stays up for a while and flips down, and all of it runs only
 * while the game is Playing. A caller places it with SetActiveWithLocation, which sets active.
 * Update then rotates it about X at 170 degrees per second until it reaches Up, counts up to
 * resetTime and rotates it back down. When the down flip ends it restores the starting rotation,
 * marks the target inactive for inactiveTime and rerolls which of the three size models is shown.
 * The active and inactive flags are public, so other code can read them.
 */
using UnityEngine;

public class TargetCastle : MonoBehaviour
{
    public enum TargetState
    {
        None = 0,
        TransitioningUp,
        TransistioningDown,
        Up,
        Down,
    }
    
    public float resetTime;
    float resetTimeElapsed;

    public float inactiveTime;
    float inactiveTimeElapsed;

    public GameObject targetBig;
    public GameObject targetMedium;
    public GameObject targetSmall;

    public bool active;
    public bool inactive;
    public bool resizes = true;

    public TargetState myState = TargetState.Down;
    public int level;

    Quaternion originalRotation;

    /// <summary>
    /// Degrees per second for both the up and the down flip, scaled by frame time.
    /// </summary>
    float rotationSpeed = 170;

    // Use this for initialization
    void Start ()
    {
        SetTargetSize();

        originalRotation = transform.rotation;
    }

    void SetTargetSize()
    {
        if (!resizes)
            return;

        // Random.value lies in 0 to 1, so each size has roughly equal odds: below 0.33 big, below
        // 0.66 medium, otherwise small.
        float sizeRoll = Random.value;

        if (sizeRoll < 0.33f)
        {
            targetBig.SetActiveRecursively(true);
            targetMedium.SetActiveRecursively(false);
            targetSmall.SetActiveRecursively(false);
        }
        else if(sizeRoll < 0.66f)
        {
            targetBig.SetActiveRecursively(false);
            targetMedium.SetActiveRecursively(true);
            targetSmall.SetActiveRecursively(false);
        }
        else
        {
            targetBig.SetActiveRecursively(false);
            targetMedium.SetActiveRecursively(false);
            targetSmall.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// Only sets the flag and the position. The flip up starts on the next Update that runs while
    /// Playing.
    /// </summary>
    public void SetActiveWithLocation(Transform location)
    {

        active = true;
        transform.position = location.position;
    }

    /// <summary>
    /// Restores the rotation saved in Start, clears every timer and flag and returns the target to
    /// Down.
    /// </summary>
    public void ResetRotation()
    {
        transform.rotation = originalRotation;

        inactiveTimeElapsed = 0;
        resetTimeElapsed = 0;
        inactive = false;
        active = false;
        myState = TargetState.Down;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (CastleGameManager.state != CastleGameManager.GameState.Playing)
            return;

	    // inactive
        if (inactive)
        {
            inactiveTimeElapsed += Time.deltaTime;

            if (inactiveTimeElapsed > inactiveTime)
            {
                inactive = false;
                inactiveTimeElapsed = 0;
            }
        }

        if (myState == TargetState.TransistioningDown)
        {
            transform.Rotate(new Vector3(-rotationSpeed * Time.deltaTime, 0, 0));
        }

        // Unity reports eulerAngles.x from 0 to 360, so the down flip ends once the rotation
        // leaves the range above 270.
        if (myState == TargetState.TransistioningDown && !(transform.rotation.eulerAngles.x > 270))
        {
            myState = TargetState.Down;

            ResetRotation();
            
            resetTimeElapsed = 0;

            active = false;
            // Set after ResetRotation, which clears it, so the inactiveTime cooldown starts.
            inactive = true;

            SetTargetSize();
        }
        
        // A lowered target stops here until another SetActiveWithLocation sets active again.
        if (!active)
            return;

        if (myState == TargetState.Down)
        {
            myState = TargetState.TransitioningUp;
        }

        if (myState == TargetState.TransitioningUp)
        {
            transform.Rotate(new Vector3(rotationSpeed * Time.deltaTime, 0, 0));
        }

        // Once X reaches 350 or more, the rotation snaps to identity, so the Up pose is
        // world-aligned whatever the starting rotation was.
        if (myState == TargetState.TransitioningUp && transform.rotation.eulerAngles.x >= 350)
        {
            myState = TargetState.Up;
            transform.rotation = Quaternion.identity;
        }

        if (myState == TargetState.Up)
        {
            resetTimeElapsed += Time.deltaTime;

            // With a resetTime of 3, the target stays up for about 3 s of play time before it
            // flips down.
            if (resetTimeElapsed > resetTime)
            {
                myState = TargetState.TransistioningDown;
                resetTimeElapsed = 0;
            }
        }
	}
}
