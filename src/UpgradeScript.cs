/*
 * Drives the planet upgrade panel. Update slides it in when a player-owned planet is selected and
 * slides it out when none is. It enables buttons 0 to 3 only if the planet has at least
 * upgradeCost units, and never the button for its current type. SetType is called with a button's
 * type index and changes the selected planet's type.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeScript : MonoBehaviour {

    /// <summary>
    /// The two positions differ only in x, which moves the panel on or off screen.
    /// </summary>
    Vector2 Hidden = new Vector2(-73f, -100f);
    Vector2 Visible = new Vector2(73f, -100f);
    int numberofUpgrades = 4;

    // Use this for initialization
    void Start ()
    {
        
    }
	
	// Update is called once per frame
	void Update ()
    {
        // A selectedPlanet value of 0 means nothing is selected. The planet lookup relies on
        // objects being named "N_Planet".
        if (GlobalVar.selectedPlanet != 0)
        {
            GameObject selPlanet = GameObject.Find(GlobalVar.selectedPlanet + "_Planet");
            // When the selected planet is not the player's, the panel is neither shown nor hidden
            // and stays wherever it was.
            if (selPlanet.GetComponent<PlanetScript>().ownedBy == (int)GlobalVar.playerFaction)
            {
                gameObject.GetComponent<RectTransform>().anchoredPosition = Visible;
                if (selPlanet.GetComponent<PlanetScript>().units < PlanetScript.upgradeCost)
                {
                    for (int A = 0; A < numberofUpgrades; A++)
                    {
                        transform.GetChild(A).GetComponent<Button>().interactable = false;
                    }
                }
                else
                {
                    for (int A = 0; A < numberofUpgrades; A++)
                    {
                        // Button index A matches the planet's Type value, so the current type's
                        // button is greyed out.
                        if ((int)selPlanet.GetComponent<PlanetScript>()._type == A)
                        {
                            transform.GetChild(A).GetComponent<Button>().interactable = false;
                        }
                        else
                        {
                            transform.GetChild(A).GetComponent<Button>().interactable = true;
                        }
                    }
                }
            }
        }
        else
        {
            // The position is written only when it differs from Hidden.
            if (gameObject.GetComponent<RectTransform>().anchoredPosition != Hidden)
            {
                gameObject.GetComponent<RectTransform>().anchoredPosition = Hidden;
            }
        }
    }

    public void SetType(int Type)
    {
        // The upgrade cost is enforced only through the button states set in Update; this method
        // calls ChangeType directly.
        GameObject.Find(GlobalVar.selectedPlanet + "_Planet").GetComponent<PlanetScript>().ChangeType((PlanetScript.Type)Type);
        // The button states are refreshed at once, so the newly chosen type is disabled without
        // waiting for Update.
        for (int A = 0; A < numberofUpgrades; A++)
        {
            if (A != Type)
            {
                transform.GetChild(A).GetComponent<Button>().interactable = true;
            }
            else
            {
                transform.GetChild(A).GetComponent<Button>().interactable = false;
            }
        }
    }
}
