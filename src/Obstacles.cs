using UnityEngine;
using UnityEngine.SceneManagement;

public class Obstacles : MonoBehaviour {

    GameLogic gameLogic;
    bool alreadyClicked;

    void Start()
    {
        gameLogic = FindObjectOfType<GameLogic>();

        alreadyClicked = false;
    }

    //if the player touches the obstacle
    void OnTriggerEnter2D(Collider2D collider)
    {

        if (collider.CompareTag("Player"))   //check if the object that hitted him has a Player tag 
        {
            // Under GodMode the player passes through without ending the run.
            if (!gameLogic.GodMode)
            {
                gameLogic.GameOver();
            }               
        }
    }
    /// <summary>
    /// Each obstacle adds to ObsClicked at most once, however often it is tapped.
    /// </summary>
    void OnMouseDown()
    {
        if (!alreadyClicked)
        {
            alreadyClicked = true;
            FindObjectOfType<GameLogic>().ObsClicked++;
        }
        
    }
}
