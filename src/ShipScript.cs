/*
 * Runs one ship in flight between two planets. The ship's parent object is named "source_target",
 * and from that name it takes its owner from the source planet and its destination from the target
 * planet; its unit count comes from the child label. Update moves the ship toward the target.
 * Collisions with enemy ships trade units. On reaching its own target planet, the ship either
 * reinforces it or attacks its shields and units, possibly capturing it. Shared state lives in the
 * faction arrays of the GameScript on the "Scripts" object and in each PlanetScript's ship list,
 * which must drop the parent before it is destroyed.
 */
using UnityEngine;

public class ShipScript : MonoBehaviour {
    public float units;
    public int ownedBy;
    public GameObject target;

    GameObject ScriptHolder;

    public int shipID;

    void Start ()
    {
        // int.Parse throws if the label holds anything but an integer, so the spawner must write a
        // whole number there.
        units = int.Parse(gameObject.transform.GetChild(0).GetComponent<TextMesh>().text);
        // For a parent named "3_7", the part before the underscore finds "3_Planet", and the ship
        // keeps that planet's owner from spawn time onward.
        ownedBy = GameObject.Find(gameObject.transform.parent.gameObject.name.Split('_')[0] + "_Planet").GetComponent<PlanetScript>().ownedBy;
        // The part after the underscore, "7" in the same example, selects "7_Planet" as the
        // destination.
        target = GameObject.Find(gameObject.transform.parent.gameObject.name.Split('_')[1] + "_Planet");
		ScriptHolder = GameObject.Find ("Scripts");

        // An empty ship is taken out of the target's ship list and destroyed at once. The colour
        // line below still runs for this frame.
        if (gameObject.transform.GetChild(0).GetComponent<TextMesh>().text == "0")
        {
            target.gameObject.GetComponent<PlanetScript>().ship.Remove(gameObject.transform.parent.gameObject);
            Destroy(gameObject.transform.parent.gameObject);
        }

        GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", GlobalVar.Colour[ownedBy]);
    }
	void Update ()
	{
		// Speed is 25 * Warp Drive level * 0.6 * GameSpeed per second. For example, level 2 at
		// GameSpeed 1 gives 30 per second. GameSpeed 0 freezes ships.
		transform.position = Vector3.MoveTowards(transform.position, target.transform.position, 25.0f * (ScriptHolder.GetComponent<GameScript>().faction[ownedBy].Research[(int)ResearchInfo.ResearchType.WarpDrive] * 0.6f) * Time.deltaTime * GlobalVar.GameSpeed);
    }

	void OnCollisionEnter (Collision col)
    {
        if (col.transform.name == "Ship")
        {
            if (col.gameObject.GetComponent<ShipScript>().ownedBy != ownedBy)
            {
                // Each ship's own handler lowers its faction's trust toward the other faction by a
                // fifth of its own units, so 30 units cost 6 trust.
                ScriptHolder.GetComponent<GameScript>().faction[ownedBy].trust[col.gameObject.GetComponent<ShipScript>().ownedBy] -= units / 5;
                ScriptHolder.GetComponent<GameScript>().faction[ownedBy].timeSinceAttacked[col.gameObject.GetComponent<ShipScript>().ownedBy] = 0;

                // This side acts only when it has at least as many units as the other ship. The
                // other ship's handler covers the reverse; a ship already beaten has 0 units, so its
                // handler does nothing. Example: 30 against 20 leaves 10 here and removes the other.
                if (col.gameObject.GetComponent<ShipScript>().units - units <= 0)
                {
                    units -= col.gameObject.GetComponent<ShipScript>().units;
                    // The label is rewritten so that the next reader of the text sees the
                    // surviving count.
                    gameObject.transform.GetChild(0).GetComponent<TextMesh>().text = units.ToString();
                    col.gameObject.GetComponent<ShipScript>().units = 0;
                    // The beaten ship is removed from its own target's list, which may not be this
                    // ship's target.
                    col.gameObject.GetComponent<ShipScript>().target.GetComponent<PlanetScript>().ship.Remove(col.gameObject.transform.parent.gameObject);
                    Destroy(col.gameObject.transform.parent.gameObject);
                }
            }
        }
        else if (col.transform.name.Split('_')[1] == "Planet")
        {
            // Only the planet named after this ship's destination counts. Any other planet it
            // touches, including its source, is passed through.
            if (transform.parent.name.Split('_')[1] == col.transform.name.Split('_')[0])
            {
                if(col.gameObject.GetComponent<PlanetScript>().ownedBy == ownedBy)
                {
                    // Arriving at a planet its own faction holds simply adds the ship's units to
                    // that planet's garrison.
                    col.gameObject.GetComponent<PlanetScript>().units += units;
                }
                else
                {
                    // The defender's trust toward the attacker drops by units/5 plus size*25.
                    // Twenty units against a size-2 planet cost 4 + 50 = 54.
                    ScriptHolder.GetComponent<GameScript>().faction[col.gameObject.GetComponent<PlanetScript>().ownedBy].trust[ownedBy] -= (units / 5) + (((int)col.gameObject.GetComponent<PlanetScript>()._size) * 25);
                    ScriptHolder.GetComponent<GameScript>().faction[col.gameObject.GetComponent<PlanetScript>().ownedBy].timeSinceAttacked[ownedBy] = 0;

                    // Shields soak up damage first. With 10 shields and 25 incoming units, shields
                    // go to -15, the garrison loses 15, and shields reset to 0.
                    if (col.gameObject.GetComponent<PlanetScript>().shields >= 1)
                    {
                        col.gameObject.GetComponent<PlanetScript>().shields -= units;
                        if(col.gameObject.GetComponent<PlanetScript>().shields < 0)
                        {
                            col.gameObject.GetComponent<PlanetScript>().units -= Mathf.Abs(col.gameObject.GetComponent<PlanetScript>().shields);
                            col.gameObject.GetComponent<PlanetScript>().shields = 0;
                        }
                    }
                    else
                    {
                        col.gameObject.GetComponent<PlanetScript>().units -= units;
                    }

                    // A negative garrison means the planet is captured. A second penalty of the
                    // same size is charged while ownedBy still names the old owner.
                    if (col.gameObject.GetComponent<PlanetScript>().units < 0)
                    {
                        ScriptHolder.GetComponent<GameScript>().faction[col.gameObject.GetComponent<PlanetScript>().ownedBy].trust[ownedBy] -= (units / 5) + (((int)col.gameObject.GetComponent<PlanetScript>()._size) * 25);

                        // The leftover attackers become the new garrison, so -5 turns into 5.
                        col.gameObject.GetComponent<PlanetScript>().units = Mathf.Abs(col.gameObject.GetComponent<PlanetScript>().units);
                        col.gameObject.GetComponent<PlanetScript>().ownedBy = ownedBy;

						GameObject.Find("Scripts").GetComponent<BalanceOfPower>().UpdateBalanceOfPower();
                    }
                }
                // Whatever the outcome at the destination, the ship is used up and its parent is
                // removed.
                target.gameObject.GetComponent<PlanetScript>().ship.Remove(gameObject.transform.parent.gameObject);
                Destroy(gameObject.transform.parent.gameObject);
            }
        }
    }
}
