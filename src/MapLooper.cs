/*
 * Stretches this object across the camera's full world width and destroys any object tagged
 * Enemies, Enemies2 or Money that enters its trigger, so spawned obstacles and money are removed
 * on contact.
 */
using UnityEngine;


public class MapLooper : MonoBehaviour
{

    private Vector3 scale;
    public Camera cam;

    float height;
    float width;




    void Start()
    {
        height = 2f * cam.orthographicSize;
        width = height * cam.aspect;

        scale = new Vector3(width, 1f, 1f);


        transform.localScale = scale;
    }


    private void OnTriggerEnter2D(Collider2D collider)
    {

        if (collider.CompareTag("Enemies") || collider.CompareTag("Enemies2"))
        {
        
            Destroy(collider.gameObject);   
        }

        if (collider.CompareTag("Money"))
        {

            Destroy(collider.gameObject);
        }

    }


}
