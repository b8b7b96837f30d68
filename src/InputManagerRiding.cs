/*
 * Turns presses on the draw button into the draw cycle. A press creates an arrow if none is
 * loaded, and Update raises drawnPercentage while the button is held and broadcasts it as
 * "Drawing". A release fires the arrow through "Released" and "Fired" if the draw passed a
 * quarter.
 */
using UnityEngine;

public class InputManagerRiding : MonoBehaviour {


    public float drawnPercentage;
    public float driftPercentage;
    float drawn;
    bool drawing;
    public CameraChanger cameraChanger;
    float drift;
    public UIPanelManager uiPanelManager;
    public bool arrowLoaded = false;
    public Transform ridingArrow;
    public Transform bowCamera;
    public UIButton drawButton;

    public float maxDrawDelta = 10f;
    public float maxDriftDelta  = 10f;
	void Start () {
        Messenger<int>.AddListener("ShotScored", OnShotScored);
        Messenger.AddListener("ArrowResetView", OnArrowResetView);
        // Sets the GameManager state that ArrowRiding's reset-view timer checks.
        GameManager.State = GameManager.GameState.Playing;
        arrowLoaded = false;
        drawButton.AddInputDelegate(this.DrawDelegate);
	}

    void DrawDelegate(ref POINTER_INFO p)
    {
    if (p.evt == POINTER_INFO.INPUT_EVENT.PRESS)
    {
        if (!arrowLoaded)
        {
            // The new arrow's own Start puts it on the bow; arrowLoaded stops a second press from
            // making another.
            Instantiate(ridingArrow);
            arrowLoaded = true;
        } 

        drawing = true; 
    }

    // A drag also counts as letting go, so a moving finger ends the draw; once it has ended,
    // further drags and releases have nothing to end.
    if (drawing && (p.evt == POINTER_INFO.INPUT_EVENT.RELEASE
                    || p.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF
                    || p.evt == POINTER_INFO.INPUT_EVENT.DRAG
                    || p.evt == POINTER_INFO.INPUT_EVENT.TAP))
    {
        drawing = false;
        drawn = 0;
        drift = 0;

            // to stop bows firing by accident
        if (drawnPercentage > 0.25f)
        {
            SoundRiding.Play(SoundRiding.Sounds.BowFire);
            arrowLoaded = false;
            // "Released" goes out before "Fired"; ArrowRiding still reads the bow's draw when it
            // launches and clears it afterwards.
            Messenger.Broadcast("Released");
            Messenger.Broadcast("Fired");
        }
        else
        {
            Messenger.Broadcast("DrawingCancelled");
            // A short draw keeps the same arrow loaded for the next press.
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
	
	void Update () {
        if (GameController.state != GameController.GameState.Playing)
            return;
           
        if (drawing)
        {
            // At 8 per second the draw fills in 0.125 s and passes the 0.25 firing threshold after
            // about 0.03 s; the drift value sent is always 1.
            drawnPercentage += (8 * Time.deltaTime);
            if (drawnPercentage > 1)
                drawnPercentage = 1;
            Messenger<float, float>.Broadcast("Drawing", drawnPercentage, 1);
       
        }
           
	}
}
