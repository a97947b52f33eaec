/*
 * Manages a column of nine notification slots. The static Push creates a notification from the
 * prefab resource and places it in the first open slot. TempNotUpdate frees that slot when the
 * notification fades out.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempNotifications : MonoBehaviour {

    public bool[] slotOpen = new bool[9];

	// Use this for initialization
	void Start ()
    {
        for(int A = 0; A < slotOpen.Length; A++)
        {
            slotOpen[A] = true;
        }
    }

    public static void Push(Color colour, string body)
    {
        // The alpha is forced to 1 so every notification starts fully opaque before TempNotUpdate
        // fades it.
        colour = new Color(colour.r, colour.g, colour.b, 1);
        // A null body creates nothing.
        if (body != null)
        {
            GameObject TempNotification = Instantiate(Resources.Load("TempNotification")) as GameObject;
            TempNotification.transform.SetParent(GameObject.Find("groupTempNotifications").transform);

            bool done = false;
            for (int A = 0; A < TempNotification.transform.parent.GetComponent<TempNotifications>().slotOpen.Length; A++)
            {
                if (TempNotification.transform.parent.GetComponent<TempNotifications>().slotOpen[A])
                {
                    // The suffix is the slot index that TempNotUpdate parses back when it frees
                    // the slot.
                    TempNotification.name = "TempNotification_" + A;
                    TempNotification.transform.localScale = new Vector3(1, 1, 1);
                    // Slot A sits at y = 177.5 - 45A, so slot 0 is at 177.5 and slot 8 at -182.5.
                    TempNotification.transform.localPosition = new Vector2(0, (-45 * A) - 22.5f + 200);
                    
                    TempNotification.transform.GetChild(0).GetComponent<Text>().text = body;

                    TempNotification.GetComponent<RawImage>().color = colour;
                    
                    TempNotification.transform.parent.GetComponent<TempNotifications>().slotOpen[A] = false;

                    done = true;
                    break;
                }
            }

            // When all nine slots are taken, the new notification is discarded.
            if (!done)
            {
                Destroy(TempNotification);
            }
        }
    }
}
