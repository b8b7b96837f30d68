/*
 * Holds the current wind, rerolled on each RoundChanged message, and mirrors it in audio volume,
 * tree sway, particle emission and drift, a direction arrow and a text label, while Star reads
 * velocity as a force. GameStarted picks the speed cap by difficulty. Listeners registered in
 * Start are removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindManager : MonoBehaviour {

	public Vector3 velocity;
	public SpriteText windText;

	public float absoluteMaximum;
	public float maxVelocity = 5;

	public float maximumParticles;
	public float minimumParticles;

	public AudioSource windAudio;
	public ParticleEmitter windParticles;

	public float difficulty1Velocity;
	public float difficulty2Velocity;
	public float difficulty3Velocity;

	public UIButton windArrow;

	Vector3 windArrowRotation = Vector3.zero;

	public List<Tree> trees;

	// Use this for initialization
	void Start () {
		Messenger.AddListener("ArrowSpawned", OnArrowSpawned);
		Messenger.AddListener("GameCompleted", OnGameComplete);
		Messenger<int>.AddListener("GameStarted", OnGameStart);
		Messenger<Player.Round>.AddListener("RoundChanged", OnRoundChanged);
	}

	void OnDestroy() {
		Messenger.RemoveListener("ArrowSpawned", OnArrowSpawned);
		Messenger.RemoveListener("GameCompleted", OnGameComplete);
		Messenger<int>.RemoveListener("GameStarted", OnGameStart);
		Messenger<Player.Round>.RemoveListener("RoundChanged", OnRoundChanged);
	}

	void ChangeWind() {
		// Speed is drawn from 0 to the cap and scaled by absoluteMaximum: speed 3 with
		// absoluteMaximum 10 gives ratio 0.3, volume 0.06, and 30% tree sway and emission.
		float xVelocity = Random.Range(0, maxVelocity);
		
		windAudio.volume = (xVelocity/absoluteMaximum) * .2f;
		
		foreach(Tree t in trees) {
			t.SetSway(xVelocity / absoluteMaximum);
		}
		
		windParticles.maxEmission = maximumParticles * (xVelocity/absoluteMaximum);
		windParticles.minEmission = minimumParticles * (xVelocity/absoluteMaximum);

		// Direction is flipped with even odds after the unsigned effects are set, so only
		// velocity, particle drift and the arrow depend on the sign.
		bool reverseWind = Random.value > .5;

		if(reverseWind) {
			xVelocity = -xVelocity;
		}

		velocity = new Vector3(xVelocity, 0f, 0f);
		
		windParticles.worldVelocity = velocity * 2;

		if(xVelocity < 0) {
			windArrowRotation.z = 180f;
			windArrow.transform.rotation = Quaternion.Euler(windArrowRotation);
		} else {
			windArrowRotation.z = 0f;
			windArrow.transform.rotation = Quaternion.Euler(windArrowRotation);
		}
		
		if(xVelocity < 0) {
			xVelocity = -xVelocity;		
		}
		
		string velocityText = xVelocity.ToString();
		// The label keeps at most four characters of the unsigned speed, so 3.14159 shows as 3.14.
		if(velocityText.Length > 4) {
			velocityText = velocityText.Substring(0, 4);
		}
		windText.Text = Localisation.GetString("GUI_WIND", velocityText) + " m/s";
		// Muting comes last so it overrides the volume set above.
		if(!SoundPlayer.soundOn) {
			windAudio.volume = 0;
		}
	}

	void OnGameComplete() {
		windAudio.volume = 0;
		windParticles.emit = false;
	}

	void OnGameStart(int gameLevel) {
		windParticles.emit = true;
		// Only the three Village levels change the cap. Any other level keeps the previous maxVelocity.
		if (gameLevel == (int) GamePlayLevel.Normal) {
			maxVelocity = difficulty1Velocity;
		} else if (gameLevel == (int) GamePlayLevel.Hard) {
			maxVelocity = difficulty2Velocity;
		} else if (gameLevel == (int) GamePlayLevel.ExtraHard) {
			maxVelocity = difficulty3Velocity;
		}
	}

	void OnRoundChanged(Player.Round r) {
		ChangeWind();
	}

	void OnArrowSpawned() {
	}

	// Update is called once per frame
	void Update () {
	}
}
