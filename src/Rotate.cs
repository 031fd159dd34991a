/*
 * Spins the object once the shared score reaches minScoreToRotate, at a speed picked from
 * GameLogic's randomR.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
    ScoreLooper scoreLooper;
    GameLogic gameLogic;
    public float minScoreToRotate;
    int scoreT;
    public float speedMin;
    public float speedMax;
    float randomR;

    void Start()
    {
        scoreLooper = FindObjectOfType<ScoreLooper>();
        gameLogic = FindObjectOfType<GameLogic>();
    }
    void FixedUpdate()
    {
        scoreT = scoreLooper.score;
        randomR = gameLogic.randomR;

        if (scoreT >= minScoreToRotate)
        {
            // Lerp clamps randomR to 0 to 1. For example, min 30, max 90 and randomR 0.5 give 60
            // degrees per second.
            transform.Rotate(0f, 0f, Time.deltaTime * Mathf.Lerp(speedMin, speedMax, randomR));
        }
    }
}
