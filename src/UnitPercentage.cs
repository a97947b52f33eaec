/*
 * Keeps the send percentage between 10 and 100 in steps of 10. Scrolling stops at both limits,
 * while clicking cycles through the values. Every change goes to the child label and
 * GlobalVar.SendPercent.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitPercentage : MonoBehaviour
{
    int SendPercent = 100;

    void Start()
    {
        UpdatePercent();
    }

    void Update ()
    {
        if (Input.GetAxisRaw("Mouse ScrollWheel") > 0)
        {
            // The value stops at the limits instead of wrapping, which only works because it
            // always moves in steps of 10 from 100.
            if(SendPercent != 100)
                SendPercent += 10;

            UpdatePercent();
        }
        else if (Input.GetAxisRaw("Mouse ScrollWheel") < 0)
        {
            if(SendPercent != 10)
                SendPercent -= 10;

            UpdatePercent();
        }
    }

    void UpdatePercent()
    {
        gameObject.transform.GetChild(0).GetComponent<Text>().text = SendPercent.ToString() + "%";
        GlobalVar.SendPercent = SendPercent;
    }

    void OnMouseDown()
    {
        // A click from 100 gives 110, which wraps to 10.
        SendPercent += 10;
        if (SendPercent > 100)
            SendPercent = 10;

        UpdatePercent();
    }
}
