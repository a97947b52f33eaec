/*
 * Scrolls the renderer's main texture sideways each frame by scrollSpeed texture widths per
 * second, starting from an offset of -0.14.
 */
using UnityEngine;

public class DayNightCycle : MonoBehaviour
{

    Renderer rend;
    public float scrollSpeed = -1f;


    void Start()
    {
        rend = GetComponent<Renderer>();
        rend.material.SetTextureOffset("_MainTex", new Vector2(-0.14f, 0));

    }

    void Update()
    {
        float offset = rend.material.GetTextureOffset("_MainTex").x + Time.deltaTime * scrollSpeed;
        rend.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
    }
}
