using UnityEngine;

/// <summary>
/// Counts time and reads the left click but does nothing with either.
/// </summary>
public class MouseResponse : MonoBehaviour
{
    float gameTime = 0;

    // Update is called once per frame
    void Update()
    {
        gameTime += Time.deltaTime;

        if (Input.GetMouseButtonDown(0))
        {

        }
    }
}
