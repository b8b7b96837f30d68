/*
 * Shows the title of each new round. The text starts fully transparent but not hidden, and every
 * RoundChanged sets the title and restarts its animation.
 */
using UnityEngine;

public class RoundText : MonoBehaviour
{
    public SpriteText roundText;


    private void Start()
    {
        Messenger<Player.Round>.AddListener("RoundChanged", OnRoundChanged);
        var color = new Color(1, 1, 1, 0);
        roundText.renderer.material.color = color;
        roundText.Hide(false);
    }

    private void OnDestroy()
    {
        Messenger<Player.Round>.RemoveListener("RoundChanged", OnRoundChanged);
    }

    private void OnRoundChanged(Player.Round r)
    {
        roundText.Text = r.roundTitle;
        // Stopping before Play restarts the animation from the beginning, even if a previous title
        // is still animating.
        roundText.animation.Stop();
        roundText.animation.Play();
    }

    private void Update()
    {
    }
}
