/*
 * Stretches a trigger across the full camera width.
 */
using UnityEngine;

public class ObstaclesLooper : MonoBehaviour {
    GameLogic gameLogic;
    Vector3 scale;
    public Camera cam;
    float height;
    float width;

    int obstaclesCount;
    int RandomChance;


    void Start()
    {
        gameLogic = FindObjectOfType<GameLogic>();
        obstaclesCount = 0;
        RandomChance = Random.Range(1, 4);

        height = 2f * cam.orthographicSize;
        width = height * cam.aspect;
        scale = new Vector3(width, 1, 1);
        transform.localScale = scale;
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Enemies"))
        {
            // Each enemy that crosses asks GameLogic for a new obstacle, and a coin is added after
            // a random run of crossings.
            gameLogic.CreateObs();


            // RandomChance is 1 to 3, since the int Range excludes 4. With 2, the counter goes 0
            // and 1, and the third crossing spawns a coin. Setting it to 0 under isEaster gives a
            // coin on every crossing.
            if (obstaclesCount >= RandomChance)
            {
                gameLogic.CreateMoney();
                RandomChance = Random.Range(1, 4);

                if (FindObjectOfType<GameLogic>().isEaster)
                {
                    RandomChance = 0;
                }
                obstaclesCount = 0;
            }
            else
            {
                obstaclesCount++;
            }
        }
    }
}
