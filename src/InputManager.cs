/*
 * Turns input on the draw button into bow draws. A press starts charging if an arrow is loaded,
 * and Update grows the draw fraction each frame and broadcasts it. A release, tap or slide-off
 * then fires or cancels, depending on how far the draw got. ShotScored and ArrowResetView mark the
 * next arrow as loaded.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public float drawnPercentage;
    private float drawn;
    private bool drawing;
    public float driftPercentage;
    private float drift;
    public float maxDrawDelta = 10f;
    public float maxDriftDelta = 10f;
    public bool arrowLoaded = true;
    public CameraChanger cameraChanger;
    public UIPanelManager uiPanelManager;
    public UIButton drawButton;


    private void Start()
    {
        Messenger<int>.AddListener("ShotScored", OnShotScored);
        Messenger.AddListener("ArrowResetView", OnArrowResetView);

        drawButton.AddInputDelegate(DrawDelegate);
    }

    private void DrawDelegate(ref POINTER_INFO p)
    {
        // A press is ignored while no arrow is loaded, so a draw cannot start until ShotScored or
        // ArrowResetView reloads.
        if (p.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            if (!arrowLoaded)
            {
                return;
            }
            drawing = true;
        }
        if (p.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
            p.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF ||
            p.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF ||
            p.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            drawing = false;
            drawn = 0f;
            drift = 0f;

            // Only draws past a quarter fire. Anything less, including a release with no draw at
            // all, cancels and leaves an arrow loaded. The fraction is zeroed afterwards, ready
            // for the next draw.
            if (drawnPercentage > 0.25f)
            {
                SoundPlayer.Play((int) Sounds.Release);
                arrowLoaded = false;
                Messenger.Broadcast("Released");
                Messenger.Broadcast("Fired");
            }
            else
            {
                Messenger.Broadcast("DrawingCancelled");
                arrowLoaded = true;
            }

            drawnPercentage = 0;
        }
    }

    private void OnDestroy()
    {
        Messenger<int>.RemoveListener("ShotScored", OnShotScored);
        Messenger.RemoveListener("ArrowResetView", OnArrowResetView);
    }

    private void OnArrowResetView()
    {
        arrowLoaded = true;
    }

    private void OnShotScored(int score)
    {
        arrowLoaded = true;
    }

    private void Update()
    {
        if (drawing)
        {
            // Grows at 5 per second and is capped at 1, so a full draw takes 0.2 s and the 0.25
            // firing threshold is passed after just over 0.05 s. At 60 fps that is about 0.083 per
            // frame, so the third or fourth frame.
            drawnPercentage += 5f * Time.deltaTime;
            if (drawnPercentage > 1f)
            {
                drawnPercentage = 1f;
            }

            Messenger<float, float>.Broadcast("Drawing", drawnPercentage, 1f);
        }
    }
}
