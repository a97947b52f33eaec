/*
 * Keeps a two-point LineRenderer joined between two objects while either orbit mode is on, because
 * they may move.
 */
using UnityEngine;

public class LineUpdate : MonoBehaviour
{
    public GameObject from, to;

	// Update is called once per frame
	void Update ()
    {
        if (GlobalVar.isOrbitG ||
            GlobalVar.isOrbitL)
        {
            GetComponent<LineRenderer>().SetPosition(0, from.transform.position);
            GetComponent<LineRenderer>().SetPosition(1, to.transform.position);
        }
    }
}
