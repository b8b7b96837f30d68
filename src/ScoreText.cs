/*
 * Shows the result of each shot: nothing for -1, a localised miss text for 0, and +N for anything
 * else, replaying its animation each time.
 */
using UnityEngine;

public class ScoreText : MonoBehaviour
{
    public SpriteText scoreText;


    private void Start()
    {
        Messenger<int>.AddListener("ShotScored", OnShotScored);
        // Starts transparent, so nothing shows until the animation runs.
        var color = new Color(1, 1, 1, 0);
        scoreText.renderer.material.color = color;
        scoreText.Hide(false);
    }

    private void OnDestroy()
    {
        Messenger<int>.RemoveListener("ShotScored", OnShotScored);
    }

    private void OnShotScored(int score)
    {
        if (score == -1)
        {
            return;
        }
        if (score == 0)
        {
            scoreText.Text = Localisation.GetString("GUI_MISS");
        }
        else
        {
            scoreText.Text = "+" + score.ToString();
        }
        scoreText.animation.Play();
    }

    private void Update()
    {
    }
}
