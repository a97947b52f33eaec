/*
 * Holds the game paused until Space dismisses the intro panel, then runs it at speed 3.
 */
using UnityEngine;

public class TutorialDiplo : MonoBehaviour {

    public GameObject Tutorial_1;

    void Start ()
    {
        GlobalVar.GameSpeed = 0;
    }

    void Update ()
    {
        if (Tutorial_1.activeInHierarchy && Input.GetKeyDown(KeyCode.Space))
        {
            Tutorial_1.SetActive(false);
            GlobalVar.GameSpeed = 3;
        }
    }
}
