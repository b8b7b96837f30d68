/*
 * Runs a riding session whose static counters and score are reset by ResetVariables on StartGame
 * and RestartGame. While GameController is Playing, Update counts down the bonus window, shows its
 * remaining time and distance bonus, and ramps the movement tween's timeScale from 0 to 1 over
 * timeToMaxSpeed seconds. Each destroyed target adds 50, or 100 if it explodes, plus the current
 * bonus distance, and extends an active bonus window by one second. RestartGame resets movement
 * and counters, shows the Countdown panel and broadcasts StartCount, which returns the player to
 * the spawn.
 */
using UnityEngine;

public class RidingPlayer : MonoBehaviour
{

	public Transform spawn;
	public float maxSpeed, timeToMaxSpeed;
	public hoMove movement;
	private float elapsedTimeSinceStart;
	private float currentSpeed;
	public UIPanelManager panelManager;
	
	
	public static int arrowsFired;
	public static int arrowsHit;
	public static int targetsDestroyed = 0;
	public static float longestDistanceHit;
	public static float bonusTime;
	public static int currentBonusDistance;
	public static int score;
	
	public SpriteText scoreText;
	public SpriteText distanceText;
	public SpriteText timeText;
	
	void Start()	{
		Messenger.AddListener("StartGame", new Callback(OnStartGame));
		Messenger.AddListener("RestartGame", new Callback(OnRestartGame));
		Messenger.AddListener("StopGame", new Callback(OnStopGame));
		Messenger.AddListener("StartCount", new Callback(OnStartCount));
		Messenger.AddListener("TargetDestroyed", new Callback(OnTargetDestroyed));
		Messenger.AddListener("TargetDestroyedExploding", new Callback(OnTargetDestroyedExploding));
	}
	
	void OnDestroy()	{
		Messenger.RemoveListener("StartGame", new Callback(OnStartGame));
		Messenger.RemoveListener("RestartGame", new Callback(OnRestartGame));
		Messenger.RemoveListener("StopGame", new Callback(OnStopGame));
		Messenger.RemoveListener("StartCount", new Callback(OnStartCount));
		Messenger.RemoveListener("TargetDestroyed", new Callback(OnTargetDestroyed));
		Messenger.RemoveListener("TargetDestroyedExploding", new Callback(OnTargetDestroyedExploding));
	}
	
	void Update()
	{
		if( GameController.state != GameController.GameState.Playing )	{
			return;
		}
		
		if( bonusTime > 0 )	{
			bonusTime -= Time.deltaTime;
			// Clamping to zero also clears the distance bonus, so it ends with the window.
			if( bonusTime < 0 )	{
				bonusTime = 0;
				currentBonusDistance = 0;
			}
		}
		
		if( bonusTime > 0 )	{
			timeText.Text = bonusTime.ToString().Substring(0,3);
			distanceText.Text = "+ " + currentBonusDistance.ToString();
		}	else	{
			timeText.Text = string.Empty;
			distanceText.Text = string.Empty;
		}
		
		
		// Once elapsed time is clamped to timeToMaxSpeed, this equality holds and the ramp stops
		// updating. E.g. with timeToMaxSpeed 4, timeScale is 0.5 after 2 s.
		if( elapsedTimeSinceStart == timeToMaxSpeed )	{
			return;
		}
		
		elapsedTimeSinceStart += Time.deltaTime;
		if( elapsedTimeSinceStart > timeToMaxSpeed )	{
			elapsedTimeSinceStart = timeToMaxSpeed;
		}
					
		float percentageElapsed = elapsedTimeSinceStart / timeToMaxSpeed;
		movement.tween.timeScale = percentageElapsed;
	}
	
	void OnTargetDestroyed()	{
		++targetsDestroyed;
		
		score += 50 + currentBonusDistance;
		scoreText.Text = score.ToString();
		
		if( bonusTime > 0 )	{
			// With 1.2 s left, a hit makes it 2.2 s; an expired window is not restarted.
			++bonusTime;
		}
	}
	
	void OnTargetDestroyedExploding()	{
		++targetsDestroyed;
		
		score += 100 + currentBonusDistance;
		scoreText.Text = score.ToString();
		
		
		if( bonusTime > 0 )	{
			++bonusTime;
		}
	}
	
	
	
	
	private void ResetVariables()	{
		elapsedTimeSinceStart = 0;
		currentSpeed = 0;
		Time.timeScale = 1f;
		arrowsHit = 0;
		arrowsFired = 0;
		targetsDestroyed = 0;
		longestDistanceHit = 0;
		currentBonusDistance = 0;
		score = 0;
		scoreText.Text = "0";
		distanceText.Text = string.Empty;
		timeText.Text = string.Empty;
		
		bonusTime = 0f;
		currentBonusDistance = 0;
	}
	
	private void OnRestartGame()	{
		movement.Reset();
		ResetVariables();
		panelManager.BringIn("Countdown");
		Time.timeScale = 1f;
		
		Messenger.Broadcast("StartCount");
	}
	
	private void OnStopGame()	{
		movement.Reset();
	}
	
	private void OnStartCount()	{
		transform.position = spawn.position;
		transform.rotation = spawn.rotation;
	}
	
	private void OnStartGame()	{
		ResetVariables();
		GameController.state = GameController.GameState.Playing;
		
		movement.StartMove();
	}
	
}
