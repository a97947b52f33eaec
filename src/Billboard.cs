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
        // This overrides the LookAt rotation: the sprite takes the camera's rotation, so it faces
        // the screen the way the camera sees it.
        transform.rotation = Camera.main.transform.rotation;
    }
}
