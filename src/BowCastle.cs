/*
 * Holds the bow's draw state, which arrows read to position and launch themselves, and keeps the
 * bow animation in step with it. "Drawing" messages set the draw and drift values, and
 * "ArrowSpawned" zeroes them. Game start and completion messages show or hide the bow mesh.
 */
using UnityEngine;

public class BowCastle : MonoBehaviour
{
	public float maxPower;
	public float maxDrawTime;
	public float drawn = 0;
	public float drift;
	public float drawnAmount = 0;
	bool drawing;

	public SkinnedMeshRenderer bowMesh;

	public bool zooms = false;

	//The variable used to that determines how much the rotational acceleration band of the bow is in play. A value of 50% would be a value of 0.5
	public float powerPercentage = 1f;

	void Awake()
	{
		Messenger.AddListener("ArrowSpawned", OnArrowSpawned);
		Messenger<float, float>.AddListener("Drawing", OnDrawing);
		Messenger.AddListener("Released", OnRelease);
		Messenger.AddListener("GameStartedCastle", OnGameStart);
		Messenger.AddListener("GameCompletedCastle", OnGameComplete);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("ArrowSpawned", OnArrowSpawned);
		Messenger<float, float>.RemoveListener("Drawing", OnDrawing);
		Messenger.RemoveListener("Released", OnRelease);
		Messenger.RemoveListener("GameStartedCastle", OnGameStart);
		Messenger.RemoveListener("GameCompletedCastle", OnGameComplete);
	}

	void OnGameStart()
	{
		bowMesh.enabled = true;
		Debug.Log("Broadcasting cancel.");
		// Cancelling at game start makes listeners restore their undrawn settings.
		Messenger.Broadcast("DrawingCancelled");
	}

	void OnGameComplete()
	{
		bowMesh.enabled = false;
	}

	void Start()
	{
		// Starts the default clip so that Update can freeze and scrub it.
		animation.Play();
	}

	void Update()
	{
		// Scrubs the stopped clip by hand. Example: drawn 0.5 at 30 frames per second gives 5 / 30
		// ≈ 0.167 s, which is frame 5, so a full draw lands on frame 10.
		float point = (drawn * 10f) / animation["Take 001"].clip.frameRate;

		animation["Take 001"].speed = 0;
		animation["Take 001"].time = point;
	}

	void OnArrowSpawned()
	{
		drawn = 0;
		drawnAmount = 0f;
		drift = 0f;
	}

	void OnDrawing(float drawnPercentage, float driftPercentage)
	{
		// Both values come straight from the sender; no clamping happens here.
		drawn = drawnPercentage;
		drift = driftPercentage;
		drawing = true;
	}

	void OnRelease()
	{
		drawing = false;
	}
}
