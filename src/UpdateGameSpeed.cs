/*
 * Shows GlobalVar.GameSpeed in this Text label every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateGameSpeed : MonoBehaviour
{

	void Update ()
    {
        GetComponent<Text>().text = GlobalVar.GameSpeed.ToString();
    }
}
