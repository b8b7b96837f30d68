/*
 * Turns presses on a draw button into bow draws. A press instantiates an arrow if none is loaded
 * and starts drawing. While the game is Playing, Update raises drawnPercentage toward 1 and
 * broadcasts it. A release fires if the draw passed a quarter and cancels otherwise.
 */
using UnityEngine;

public class InputManagerCastle : MonoBehaviour {

    public float drawnPercentage;
    public float driftPercentage;

    private float drawn = 0;
    private bool drawing = false;


    private float drift = 0;

    public float maxDrawDelta = 10f;
    public float maxDriftDelta = 10f;

    public CameraChanger cameraChanger;

    public UIPanelManager uiPanelManager;

    public bool arrowLoaded;

    public Transform castleArrow;
    public Transform bowCamera;

    public UIButton drawButton;

	// Use this for initialization
	void Start ()
    {
        Messenger<int>.AddListener("ShotScored", OnShotScored);
        Messenger.AddListener("ArrowResetView", OnArrowResetView);

        GameManager.State = GameManager.GameState.Playing;

        arrowLoaded = false;

        drawButton.AddInputDelegate(DrawDelegate);
	}

    void DrawDelegate(ref POINTER_INFO p)
    {
        if (p.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            if (!arrowLoaded)
            {
                Instantiate(castleArrow);
                arrowLoaded = true;
            }

            drawing = true;
        }

        // Any release, slide-off or tap ends the draw. The press is checked separately above, so a
        // PRESS event never reaches this branch.
        if (p.evt == POINTER_INFO.INPUT_EVENT.RELEASE || p.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || p.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF || p.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            drawing = false;
            drawn = 0;
            drift = 0;

            // drawnPercentage grows at 8 per second, so passing 0.25 takes just over 0.03 s of
            // holding while Playing, and a full draw takes 0.125 s.
            if (drawnPercentage > 0.25)
            {
                // The fire sound is entry 3 of the sound list, and it is subject to that entry's
                // own cooldown.
                CastleSoundPlayer.Play(3);
                arrowLoaded = false;
                Messenger.Broadcast("Released");
                Messenger.Broadcast("Fired");
            }
            else
            {
                Messenger.Broadcast("DrawingCancelled");
                // The arrow already instantiated stays, so the next press does not create another.
                arrowLoaded = true;
            }

            drawnPercentage = 0;
        }
    }

    void OnDestroy()
    {
        Messenger<int>.RemoveListener("ShotScored", OnShotScored);
        Messenger.RemoveListener("ArrowResetView", OnArrowResetView);
    }

    void OnArrowResetView()
    {

    }

    void OnShotScored(int score)
    {
        
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (CastleGameManager.state != CastleGameManager.GameState.Playing)
            return;

        if (drawing)
        {
            // The draw grows only while the game is Playing, because of the early return above, so
            // holding the button during a pause builds nothing.
            drawnPercentage += 8 * Time.deltaTime;

            if (drawnPercentage > 1)
            {
                drawnPercentage = 1;
            }

            Messenger<float, float>.Broadcast("Drawing", drawnPercentage, 1);
        }
	}
}
