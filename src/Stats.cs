/*
 * Rebuilds each faction's military power and owned-world count from scratch every frame, for
 * factions 1 up to Total-1; faction 0 is skipped. Planets are gathered once at Start, while ships
 * are gathered again each frame.
 */
using UnityEngine;

public class Stats : MonoBehaviour {

    static float tick = 5.0f;
    float timer = tick;

    GameObject[] Planet;    //Array of every planet in map
    GameObject[] Ship;      //Array of every ship in flight
    GameScript GameScript_;

    void Start ()
    {
        GameScript_ = gameObject.GetComponent<GameScript>();
        // This list is cached once, so every tagged planet must already exist when Start runs.
        Planet = GameObject.FindGameObjectsWithTag("Planet");
    }
	
	void Update ()
    {
        // Ships spawn and are destroyed constantly, so they are looked up again each frame.
        Ship = GameObject.FindGameObjectsWithTag("Ship");
        for (int A = 1; A < (int)GlobalVar.Faction.Total; A++)
        {
            GameScript_.faction[A].militaryPower = 0;
            GameScript_.faction[A].ownedWorlds = 0;

            for (int I = 0; I < Planet.Length; I++)
            {
                if (Planet[I].GetComponent<PlanetScript>().ownedBy == A)
                {
                    // Planet units are rounded per planet before summing, so 2.4 + 2.4 adds 4, not
                    // 5.
                    GameScript_.faction[A].militaryPower += Mathf.RoundToInt(Planet[I].GetComponent<PlanetScript>().units);
                    GameScript_.faction[A].ownedWorlds++;
                }
            }

            for (int J = 0; J < Ship.Length; J++)
            {
                if (Ship[J].GetComponent<ShipScript>().ownedBy == A)
                {
                    GameScript_.faction[A].militaryPower += Mathf.RoundToInt(Ship[J].GetComponent<ShipScript>().units);
                }
            }
        }

        // The timer counts down in real frame time, not scaled by GameSpeed, and restarts at tick
        // when it runs out.
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            timer = tick;
        }  
    }
}
