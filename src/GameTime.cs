using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows seconds since the scene began in whole numbers, ignoring GameSpeed.
/// </summary>
public class GameTime : MonoBehaviour
{
    float gametime = 0;

	// Update is called once per frame
	void Update ()
    {
        gametime += Time.deltaTime;
        GetComponent<Text>().text = Mathf.RoundToInt(gametime).ToString();
	}
}
