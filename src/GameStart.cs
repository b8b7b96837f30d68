using UnityEngine;

public class GameStart : MonoBehaviour {
	/// <summary>
	/// Public so Unity serializes it and it can be assigned in the Inspector.
	/// </summary>
	public SceneCamera sceneCamera;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
