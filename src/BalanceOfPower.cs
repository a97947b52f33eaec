/*
 * Draws a horizontal bar split into one coloured segment per faction. Each segment's width is that
 * faction's share of all objects tagged "Planet". Start tints the segments from the faction
 * colours and lays them out. UpdateBalanceOfPower recounts ownership, then resizes and repositions
 * every segment; it also runs again when V is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class BalanceOfPower : MonoBehaviour
{
    private GameObject[] planet;
    public RawImage[] FactionBar = new RawImage[(int)GlobalVar.Faction.Total];
    /// <summary>
    /// Width that all segments share: 5 of 20 planets gives 0.25 × 1400 = 350.
    /// </summary>
    private float total_size = 1400f;
    private float[] FactionPlanets = new float[(int)GlobalVar.Faction.Total];


    void Start()
    {
        for (int i = 0; i < (int)GlobalVar.Faction.Total; i++)
        {
            FactionBar[i].GetComponent<RawImage>().color = GlobalVar.Colour[i] + new Color(0,0,0,0.75f);

            float h, s, v;
            Color.RGBToHSV(FactionBar[i].GetComponent<RawImage>().color, out h, out s, out v);
            // Keeps hue and saturation and scales brightness to 90%, so a value of 1 becomes 0.9.
            FactionBar[i].GetComponent<RawImage>().color = Color.HSVToRGB(h, s, v * 0.9f);

        }

        UpdateBalanceOfPower();
        // Segment 0 is placed from the last segment's position and width, and those are only set
        // later in the same pass, so this second pass places it from the first pass's values.
        UpdateBalanceOfPower();
    }


    public void UpdateBalanceOfPower()
    {
        planet = GameObject.FindGameObjectsWithTag("Planet");

        for(int i=0;i<(int)GlobalVar.Faction.Total;i++)
        {
            FactionPlanets[i] = 0;

            for (int a = 0; a < planet.Length; a++)
            {
                if (planet[a].GetComponent<PlanetScript>().ownedBy == i)
                {
                    FactionPlanets[i]++;
                }
            }
            float sizeX = FactionPlanets[i] / planet.Length;
            sizeX *= total_size;

            // Segment 1 is never moved and anchors the chain. Each later segment starts where the
            // previous one ends, and segment 0 goes after the last one.
            if (i != 1 && i!= 0)
            {
                FactionBar[i].rectTransform.localPosition = FactionBar[i - 1].rectTransform.localPosition + new Vector3(FactionBar[i - 1].rectTransform.rect.width, 0, 0);
            }
            else if(i == 0)
            {
                FactionBar[i].rectTransform.localPosition = FactionBar[FactionBar.Length-1].rectTransform.localPosition + new Vector3(FactionBar[FactionBar.Length-1].rectTransform.rect.width, 0, 0);
            }
            FactionBar[i].rectTransform.sizeDelta = new Vector2(sizeX, FactionBar[i].rectTransform.rect.height);
        }


    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.V))
        {
            UpdateBalanceOfPower();
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            FactionBar[1].rectTransform.sizeDelta = new Vector2(400, FactionBar[1].rectTransform.rect.height);
        }

    }
}
