using UnityEngine;

public class Bowa : MonoBehaviour {
	public Bow b;
	
	// Use this for initialization
	void Start () {
		animation.Play();
	}
	
	// Update is called once per frame
	void Update () {
		// Speed 0 freezes the clip and time is set by hand. Full draw lands on frame 10, which is
		// 0.333 s at 30 fps.
		float percentageDrawn = b.drawn * 10 / animation["Take 001"].clip.frameRate;
		animation["Take 001"].speed = 0f;
		animation["Take 001"].time = percentageDrawn;
	}
}
