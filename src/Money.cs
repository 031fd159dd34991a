using UnityEngine;

public class Money : MonoBehaviour {

    int money;

    void Start()
    {
        money = PlayerPrefs.GetInt("Money", 0);
       
    }
    void FixedUpdate()
    {
        if (FindObjectOfType<GameLogic>().isEaster)
        {
            // The spin rate is redrawn every step, from 180 to 360 degrees per second.
            transform.Rotate(0f, 0f, Time.deltaTime * Random.Range(180f, 360f));
        }
    }
    /// <summary>
    /// Each pickup adds 1 coin, or 2 under isEaster, to the total saved at that moment, and saves it.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Player"))
        {
            Destroy(gameObject);
            money = PlayerPrefs.GetInt("Money", 0) + 1;

            if (FindObjectOfType<GameLogic>().isEaster)
            {
                money = money + 1;
            }
            PlayerPrefs.SetInt("Money", money);
        }
    }
}
