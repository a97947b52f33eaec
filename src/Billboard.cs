using UnityEngine;

public class Billboard : MonoBehaviour
{


    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.LookAt(Camera.main.transform);
        // This overrides the LookAt rotation, so the sprite copies the camera's rotation inverted
        // rather than pointing at it.
        transform.rotation = Quaternion.Inverse(Camera.main.transform.rotation);
    }
}
