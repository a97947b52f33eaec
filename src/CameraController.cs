/*
 * Pans this camera with W, A, S and D and zooms it with Q and E, keeping its local position and
 * orthographic size within fixed limits.
 */
using UnityEngine;

public class CameraController : MonoBehaviour 
{

    private float speed;


	void Update () 
    {
        if (Input.GetKey(KeyCode.LeftShift))
        {
            // A step per frame, not scaled by frame time, so how fast the view moves follows the
            // frame rate.
            speed = 50;
        }
        else
        {
            speed = 10;
        }

        if (Input.GetKey(KeyCode.W))
        {
            // The limit is checked before moving, so the camera can pass it by up to one step,
            // e.g. from 3995 to 4005 at speed 10.
            if (gameObject.transform.localPosition.y < 4000)
            {
                gameObject.transform.Translate(Vector3.up * speed);
            }
        }

        if (Input.GetKey(KeyCode.A))
        {
            if (gameObject.transform.localPosition.x > -5500)
            {
                gameObject.transform.Translate(-Vector3.right * speed);
            }
        }

        if (Input.GetKey(KeyCode.S))
        {
            if (gameObject.transform.localPosition.y > -4000)
            {
                gameObject.transform.Translate(-Vector3.up * speed);
            }
        }

        if (Input.GetKey(KeyCode.D))
        {
           if(gameObject.transform.localPosition.x < 5500)
           {
                gameObject.transform.Translate(Vector3.right * speed);
           }
        }

        if (Input.GetKey(KeyCode.Q))
        {
            // Size stays near the 300 to 5000 range, with the same one-step overshoot; a larger
            // orthographic size shows more of the scene.
            if (gameObject.GetComponent<Camera>().orthographicSize < 5000)
            {
                gameObject.GetComponent<Camera>().orthographicSize += speed;

            }
        }

        if (Input.GetKey(KeyCode.E))
        {
            if (gameObject.GetComponent<Camera>().orthographicSize > 300)
            {
                gameObject.GetComponent<Camera>().orthographicSize -= speed;

            }
        }

	
	}
}
