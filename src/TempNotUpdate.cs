/*
 * Keeps one temporary notification alive for 5 seconds of game-speed time. After that, it fades
 * the image and text alpha by 0.4 per second, and once the image alpha falls below 0.2 it frees
 * its TempNotifications slot and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempNotUpdate : MonoBehaviour {

    float countdown;

    // Use this for initialization
    void Start ()
    {
        countdown = 5;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // At GameSpeed 0 the countdown stops, so notifications stay up while the game is paused.
        countdown -= Time.deltaTime * GlobalVar.GameSpeed;

        if (countdown < 0)
        {
            transform.GetComponent<RawImage>().color -= new Color(0, 0, 0, 0.4f * Time.deltaTime);

            transform.GetChild(0).GetComponent<Text>().color -= new Color(0, 0, 0, 0.4f * Time.deltaTime);

            if (transform.GetComponent<RawImage>().color.a < 0.2f)
            {
                // The slot index comes from the name suffix that Push assigned, such as
                // "TempNotification_3".
                transform.parent.GetComponent<TempNotifications>().slotOpen[int.Parse(transform.name.Split('_')[1])] = true;
                Destroy(gameObject);
            }
        }
    }
}
