using UnityEngine;

/// <summary>
/// Free-fly camera: mouse look, WASD movement, Shift to speed up, Space to stay level, Q/E to
/// change field of view.
/// </summary>
public class CameraControls : MonoBehaviour
{
    float mainSpeed = 100.0f; //regular speed
    float shiftAdd = 250.0f; //multiplied by how long shift is held.  Basically running
    float maxShift = 1000.0f; //Maximum speed when holdin gshift
    float camSens = 0.25f; //How sensitive it with mouse
    /// <summary>
    /// Seeded off-origin so the first frame's mouse delta is smaller than one measured from the
    /// corner.
    /// </summary>
    private Vector3 lastMouse = new Vector3(255, 255, 255); //kind of in the middle of the screen, rather than at the top (play)

    public float zoomSpeed = 5;
    public float minFOV = 20f;
    public float maxFOV = 200f;


    private float totalRun = 1.0f;

    private void Update () {
        // Mouse delta since last frame; vertical movement turns pitch (inverted), horizontal turns
        // yaw.
        lastMouse = Input.mousePosition - lastMouse ;
        
		lastMouse = new Vector3(-lastMouse.y * camSens, lastMouse.x * camSens, 0 );
		lastMouse = new Vector3(transform.eulerAngles.x + lastMouse.x , transform.eulerAngles.y + lastMouse.y, 0);
		transform.eulerAngles = lastMouse;
		lastMouse =  Input.mousePosition;
        
        //Mouse  camera angle done. 
  
        //Keyboard commands
        Vector3 p = GetBaseInput();
        if (Input.GetKey (KeyCode.LeftShift)){
            // Speed grows the longer Shift is held, e.g. after 2 s totalRun is 3, so one axis
            // moves 3 * 250 = 750, below the 1000 cap.
            totalRun += Time.deltaTime;
            p = p  * totalRun * shiftAdd;
            p.x = Mathf.Clamp(p.x, -maxShift, maxShift);
            p.y = Mathf.Clamp(p.y, -maxShift, maxShift);
            p.z = Mathf.Clamp(p.z, -maxShift, maxShift);
        }
        else{
            // Halving clamped to 1 lets the boost decay over a few frames instead of dropping at
            // once.
            totalRun = Mathf.Clamp(totalRun * 0.5f, 1f, 1000f);
            p = p * mainSpeed;
        }
        
		p = p * Time.deltaTime;
        Vector3 newPosition = transform.position;


        // Translate moves along local axes, then Y is restored so a tilted camera keeps its
        // height.
        if (Input.GetKey(KeyCode.Space)) //If player wants to move on X and Z axis only
        {
            transform.Translate(p);
            newPosition.x = transform.position.x;
            newPosition.z = transform.position.z;
            transform.position = newPosition;
        }
        else
        {
            transform.Translate(p);
        }

        float delta = 1f;
        if (Input.GetKey(KeyCode.Q))
        {
            delta = -delta;
            // Steps of one degree per frame, kept strictly between minFOV and maxFOV.
            if ((Camera.main.fieldOfView + delta >minFOV) && (Camera.main.fieldOfView + delta < maxFOV))
                Camera.main.fieldOfView += delta;
        }
        if (Input.GetKey(KeyCode.E))
        {
            if ((Camera.main.fieldOfView + delta > minFOV) && (Camera.main.fieldOfView + delta < maxFOV))
                Camera.main.fieldOfView += delta;
        }
    }

	private Vector3 GetBaseInput() { //returns the basic values, if it's 0 than it's not active.
		Vector3 p_Velocity = new Vector3();
		if (Input.GetKey (KeyCode.W)){
			p_Velocity += new Vector3(0, 0 , 1);
		}
		if (Input.GetKey (KeyCode.S)){
			p_Velocity += new Vector3(0, 0, -1);
		}
		if (Input.GetKey (KeyCode.A)){
			p_Velocity += new Vector3(-1, 0, 0);
		}
		if (Input.GetKey (KeyCode.D)){
			p_Velocity += new Vector3(1, 0, 0);
		}
		return p_Velocity;
	}
}
