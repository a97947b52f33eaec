/*
 * Makes an object circle a planet when the matching orbit mode is on. orbit names the centre
 * planet by number, found as "<number>_Planet", and 0 keeps the object still. isGlobal picks
 * whether GlobalVar.isOrbitG or isOrbitL enables it. Start records the distance to the centre.
 * Each frame, Update rotates the object about the centre and then moves it toward the point at
 * that recorded distance.
 */
using UnityEngine;

public class Orbit : MonoBehaviour
{
    public int orbit;
    private GameObject orbitTarget;
    private Transform orbit_Centre;
    private Vector3 orbit_Axis = Vector3.forward;
    private float orbit_rotSpeed = 0.5f;
    private Vector3 orbit_MovePosition;
    private float orbit_Radius;
    private float orbit_radSpeed;
    public bool isGlobal;

    // Use this for initialization
    void Start()
    {
        if (isGlobal)
        {
            if (!GlobalVar.isOrbitG)
            {
                orbit = 0;
            }
        }
        else
        {
            if (!GlobalVar.isOrbitL)
            {
                orbit = 0;
            }
        }


        if (orbit != 0)
        {
            orbitTarget = GameObject.Find(orbit + "_Planet");
            orbit_Centre = orbitTarget.transform;
            orbit_Radius = Vector3.Distance(transform.localPosition, orbitTarget.transform.localPosition);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (orbit != 0)
        {
            // RotateAround takes degrees, so this turns 0.5 degrees per second of real time, not
            // scaled by GameSpeed.
            transform.RotateAround(orbit_Centre.position, orbit_Axis, orbit_rotSpeed * Time.deltaTime);

            orbit_MovePosition = (transform.position - orbit_Centre.position).normalized * orbit_Radius + orbit_Centre.position;

            transform.position = Vector3.MoveTowards(transform.position, orbit_MovePosition, Time.deltaTime * orbit_radSpeed);
        }
    }
}
