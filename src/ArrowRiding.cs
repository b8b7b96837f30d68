/*
 * Drives one arrow from nocking through flight to impact. While it is loaded and unfired,
 * LateUpdate places it between the PointSpawn and PointDraw markers according to the bow's drawn
 * value. The shared "Fired" message launches it from the main camera along the view, FixedUpdate
 * then turns it along its velocity, and the first collision freezes it and updates the static
 * counters in RidingPlayer. The active and fired flags gate every phase. Timers in Update
 * broadcast "ArrowResetView" a few seconds after impact and destroy the arrow ten seconds after
 * firing.
 */
using UnityEngine;

public class ArrowRiding : MonoBehaviour
{

    Transform spawnLocation, drawLocation;
    public Transform arrow;
    Rigidbody rigid;
    /// <summary>
    /// True from OnSpawned until the first collision or OnDespawned; together with fired it tells
    /// which phase the arrow is in.
    /// </summary>
    bool active = false;
    bool fired = false;
    public BowRiding bow;
    public float maximumWaitTime = 3;
    public float movementSpeed = 25;
    Vector3 locationFiredFrom = Vector3.zero;
    public float rotationSpeed;
    float elaspedWaitTime;
    bool startWaitTimer = false;
    bool collided = false;
    float elapsedAfterCollision;
    Collision myC;
    CameraChanger cameraChanger;
    TrailRenderer trailRenderer;
    private float elapsedMissTime;
    private float maximumMissTime = 10f;
    void Awake()
    {
        spawnLocation = GameObject.Find("PointSpawn").transform;
        drawLocation = GameObject.Find("PointDraw").transform;
        bow = (BowRiding)FindObjectOfType(typeof(BowRiding));
    }

    void Start()
    {
        rigid = rigidbody;
        Messenger.AddListener("Fired", OnFired);
        trailRenderer = GetComponentInChildren<TrailRenderer>();
        trailRenderer.enabled = false;
        OnSpawned();
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("Fired", OnFired);
    }

    void Update()
    {
        // Starts only on a counted collision and advances only while GameManager.State is Playing;
        // with maximumWaitTime 3 the reset view is broadcast once, about three seconds of play
        // after impact.
        if (startWaitTimer)
        {
            if (GameManager.State == GameManager.GameState.Playing)
                elaspedWaitTime += Time.deltaTime;

            if (elaspedWaitTime > maximumWaitTime)
            {
                Messenger.Broadcast("ArrowResetView");

                startWaitTimer = false;
                elaspedWaitTime = 0;

            }
        }
        // Runs from firing on, hit or not: with maximumMissTime 10 the arrow object is destroyed
        // ten seconds after release.
        if (fired)
        {
            elapsedMissTime += Time.deltaTime;
            if (elapsedMissTime >= maximumMissTime)
            {
                DestroyImmediate(gameObject);
            }
        }
    }

    void LateUpdate()
    {

        if (active && !fired)
        {
            // bow.drawn runs from 0 to 1, so 0 sits at PointSpawn, 1 at PointDraw and 0.5 halfway
            // between.
            transform.position = Vector3.Lerp(spawnLocation.position, drawLocation.position, bow.drawn);
            transform.rotation = Quaternion.Lerp(spawnLocation.rotation, drawLocation.rotation, bow.drawn);
        }
    }

    void FixedUpdate()
    {
        if (fired && active)
        {
            Quaternion Qt = transform.rotation;
            // Turns the arrow's forward along its velocity each physics step so it follows its
            // arc; this stops after impact because active is cleared.
            Qt.SetLookRotation(rigid.velocity);
            rigid.rotation = Qt;
            transform.rotation = Qt;
        }
    }

    void OnCollisionEnter(Collision c)
    {
        if (active && fired)
        {
            startWaitTimer = true;
            // Kinematic and inactive after the first hit, so later contacts neither move the arrow
            // nor count again.
            rigid.isKinematic = true;

            active = false;
            collided = true;
            if (c.collider.tag == "TargetRiding")
            {
                // Distance from where the camera was at release to the target's pivot, truncated:
                // 23.7 units counts as 23.
                int distanceHit = (int)Vector3.Distance(locationFiredFrom, c.collider.transform.position);

                RidingPlayer.arrowsHit++;

                if (distanceHit > RidingPlayer.longestDistanceHit)
                {
                    RidingPlayer.longestDistanceHit = distanceHit;
                }

                // Beating the best bonus distance so far also resets bonusTime to 5.
                if (distanceHit > RidingPlayer.currentBonusDistance)
                {
                    RidingPlayer.currentBonusDistance = distanceHit;
                    RidingPlayer.bonusTime = 5;
                }
            }

        }

    }

    void OnFired()
    {
        // Every arrow instance hears "Fired"; only the one that is spawned and not yet launched
        // reacts.
        if (!active || fired)
            return;

        gameObject.layer = 0;

        RidingPlayer.arrowsFired++;

        locationFiredFrom = Camera.main.transform.position;

        transform.position = Camera.main.transform.position;
        transform.rotation = Camera.main.transform.rotation;

        fired = true;
        trailRenderer.enabled = true;

        // The transform now has the camera's rotation, so both terms point along the camera's
        // forward: maxPower 50, drawn 1, powerPercentage 1 and movementSpeed 25 give 75 units per
        // second.
        rigid.velocity = transform.TransformDirection(new Vector3(0, 0, bow.maxPower * bow.drawn * bow.powerPercentage));
        rigid.velocity += Camera.main.transform.forward * movementSpeed;
        // Cleared only after the velocity is computed, because the launch power reads bow.drawn.
        bow.drawn = 0;
        bow.drawnAmount = 0;



    }

    void OnSpawned()
    {
        active = true;
        transform.position = spawnLocation.position;
        transform.rotation = spawnLocation.rotation;
        Quaternion Qt = transform.rotation;
        // SetLookRotation replaces the whole quaternion, so the arrow starts facing world +Z
        // whatever the marker's rotation; LateUpdate takes over the pose on the next frame.
        Qt.SetLookRotation(Vector3.forward);
        transform.rotation = Qt;
    }

    void OnDespawned()
    {
        elaspedWaitTime = 0;
        active = false;
        fired = false;
        rigidbody.isKinematic = false;
    }
}
