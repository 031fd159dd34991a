/*
 * Counts points as tagged objects cross a trigger stretched to the camera width. It shows the
 * score, plays a sound when allowed, and unlocks achievements at set scores. Other scripts read
 * the public score field.
 */
using UnityEngine;
using TMPro;

public class ScoreLooper : MonoBehaviour {

    Vector3 scale;
    public Camera cam;
    float height;
    float width;
    public TextMeshProUGUI scoreText;
    public int score;


    void Start()
    {
        height = 2f * cam.orthographicSize;
        width = height * cam.aspect;
        scale = new Vector3(width, 1, 1);
        transform.localScale = scale;

        score = 0;
        scoreText.text = score.ToString();
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Enemies"))
        {
            addScore();
            
            // A Volume preference of 0 means sound is on.
            if (PlayerPrefs.GetInt("Volume", 0) == 0)
            {
                FindObjectOfType<AudioManager>().Play("Point");
            }
        }
        // Enemies2 objects score silently.
        if (collider.CompareTag("Enemies2"))
        {
            addScore();
        }
    }

    void addScore()
    {
        score = score + 1;
        scoreText.text = score.ToString();

        // Score grows by one at a time, so each threshold is hit exactly once per run.
        if (score == 10)
        {
            FindObjectOfType<GooglePlaySingIn>().Score10Achivement();
        }
        else if (score == 50)
        {
            FindObjectOfType<GooglePlaySingIn>().Score50Achivement();
        }
        else if (score == 100)
        {
            FindObjectOfType<GooglePlaySingIn>().Score100Achivement();
        }
        else if (score == 150)
        {
            FindObjectOfType<GooglePlaySingIn>().Score150Achivement();
        }

    }

}
