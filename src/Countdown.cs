/*
 * Counts three seconds down on "StartCount", then plays the game sound, broadcasts "StartGame" and
 * brings in the overlay panel.
 */
using UnityEngine;

public class Countdown : MonoBehaviour {
    public UIPanelManager panelManager;
    public SpriteText countText;
    float count;
    bool counting;
	void Start () {
        Messenger.AddListener("StartCount", OnStartCount);
	}

    void OnDestroy()
    {
        Messenger.RemoveListener("StartCount", OnStartCount);
    }
	
	// Update is called once per frame
	void Update () {
        if (counting)
        {
            count -= Time.deltaTime;

            // Truncated: 2.98 shows 2, so the visible numbers run 2, 1, 0, and the game starts
            // once count drops below zero.
            countText.Text = "" + (int)count;
            if (count < 0)
            {
                counting = false;         
                SoundRiding.Play(SoundRiding.Sounds.BowAndArrow);
                Messenger.Broadcast("StartGame");
                panelManager.BringIn("Overlay");
            }
        }
	}

    void OnStartCount()
    {
        SoundRiding.SetVolume(SoundRiding.Sounds.Ambient, 0);
        count = 3;
        counting = true;
        // Switches to the main and bow cameras as the count starts.
        CameraManager.ChangeTo(0);
    }
}
