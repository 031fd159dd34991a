/*
 * Places the object on the left edge, right edge or centre of the main camera's view at startup,
 * chosen by the Position string.
 */
using UnityEngine;

public class MoveColumnToScreen : MonoBehaviour {

    Vector3 pos;
    public string Position;
    void Start () {
        if (Position == "Left")
        {
            pos = new Vector3(0f, 0.5f, 10f);
        }
        else if (Position == "Right")
        {
            pos = new Vector3(1f, 0.5f, 10f);
        }
        else if(Position == "Center")
        {
            pos = new Vector3(0.5f, 0.5f, 10f);
        }
        // The z of 10 sets the distance in front of the camera. Any other Position string leaves
        // pos at zero.
        transform.position = Camera.main.ViewportToWorldPoint(pos);
	}
}
