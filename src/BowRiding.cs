/*
 * Mirrors draw input on the bow. "Drawing" messages store the draw and drift fractions that
 * ArrowRiding reads for placement and launch power, and "ArrowSpawned" zeroes them. Each frame the
 * bow's single animation is scrubbed to match the draw, and the mesh is shown on "GameStarted" and
 * hidden on "GameCompleted".
 */
using UnityEngine;

public class BowRiding : MonoBehaviour {

    bool drawing;

    public float maxPower;
    public float maxDrawTime;
    public float drawn;
    public float drift;
    public float drawnAmount;
    public SkinnedMeshRenderer bowMesh;
    public bool zooms;
    public float powerPercentage = 1;

    void Awake()
    {
        Messenger.AddListener("ArrowSpawned", OnArrowSpawned);
        Messenger<float, float>.AddListener("Drawing", OnDrawing);
        Messenger.AddListener("Released", OnRelease);
        Messenger<int>.AddListener("GameStarted", OnGameStart);
        Messenger.AddListener("GameCompleted", OnGameComplete);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("ArrowSpawned", OnArrowSpawned);
        Messenger<float, float>.RemoveListener("Drawing", OnDrawing);
        Messenger.RemoveListener("Released", OnRelease);
        Messenger<int>.RemoveListener("GameStarted", OnGameStart);
        Messenger.RemoveListener("GameCompleted", OnGameComplete);
    }

    void OnGameStart(int i)
    {
        bowMesh.enabled = true;
    }

    void OnGameComplete()
    {
        bowMesh.enabled = false;
    }

	void Start () {
        // Started once so the clip state exists; Update then holds it at speed 0 and sets its time
        // by hand.
        animation.Play();
	}
	
	// Update is called once per frame
	void Update () {
        // A draw from 0 to 1 spans the clip's first ten frames: at 30 frames per second, drawn 0.5
        // gives 5/30 s, which is frame 5.
        float pos = (drawn*10) / animation["Take 001"].clip.frameRate;
        animation["Take 001"].speed =0;
        animation["Take 001"].time = pos;
        
	}

    void OnArrowSpawned()
    {
        drawn = 0;
        drawnAmount = 0;
        drift = 0;
    }

    void OnDrawing(float drawnPercentage, float driftPercentage)
    {
        drawn = drawnPercentage;
        drift = driftPercentage;
        drawing = true;
    }

    void OnRelease()
    {
        drawing = false;
    }
}
