using UnityEngine;

/// <summary>
/// Shared draw state. Arrows read drawn and the power values from here when nocked and fired.
/// </summary>
public class Bow : MonoBehaviour {
	//--How much power do we have when the bow is at its maximum draw length--\\
	public float maxPower;
	
	//--How much time do we have before we're forced to release the arrow--\\
	public float maxDrawTime;
	
	//--How far am I drawing from 0% to 100%?--\\
	public float drawn;
	
	/// <summary>
	/// Scales launch speed; 1 means full power.
	/// </summary>
	public float powerPercentage = 1f;
	public float drift;
	public float drawnAmount;
	private bool drawing;
	
	public SkinnedMeshRenderer bowMesh;
	
	/// <summary>
	/// Listeners are added in Awake, so they exist before any Start in the scene runs.
	/// </summary>
	void Awake()	{
		Messenger.AddListener( "ArrowSpawned", new Callback( OnArrowSpawned ));
		Messenger<float,float>.AddListener( "Drawing", new Callback<float, float>( OnDrawing ));
		Messenger.AddListener( "Released" , new Callback( OnRelease ));
		Messenger<int>.AddListener( "GameStarted", new Callback<int>( OnGameStart ) );
		Messenger.AddListener( "GameCompleted", new Callback( OnGameComplete ));
	}
	
	void OnDestroy()	{
		Messenger.RemoveListener( "ArrowSpawned", new Callback( OnArrowSpawned ));
		Messenger<float,float>.RemoveListener( "Drawing", new Callback<float, float>( OnDrawing ));
		Messenger.RemoveListener( "Released" , new Callback( OnRelease ));
		Messenger<int>.RemoveListener( "GameStarted", new Callback<int>( OnGameStart ) );
		Messenger.RemoveListener( "GameCompleted", new Callback( OnGameComplete ));
	}
	
	private void OnGameStart( int i )	{
		bowMesh.enabled = true;
	}
	
	private void OnGameComplete()	{
		bowMesh.enabled = false;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	private void OnArrowSpawned()	{
		// A newly spawned arrow always starts undrawn.
		drawn = 0f;
		drawnAmount = 0f;
		drift = 0f;
	}
	
	private void OnDrawing( float drawnPercentage, float driftPercentage )	{
		// Values are stored as given, with no clamping here.
		drawn = drawnPercentage;
		drift = driftPercentage;
		drawing = true;
	}
	
	private void OnRelease()	{
		drawing = false;
	}
}
