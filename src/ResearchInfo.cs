/*
 * Holds the research catalogue: Start fills Research_ with one entry per ResearchType in enum
 * order, so an enum value cast to int indexes that research's name, description, cost and maximum
 * level.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ResearchInfo : MonoBehaviour {
    /// <summary>
    /// Total counts the real types; it sizes per-type arrays and, as a faction's currentResearch,
    /// means nothing is being researched.
    /// </summary>
    public enum ResearchType { AutoDeploy, PlanetShields, ShipConstruction, WarpDrive, Total };
    public List<Research> Research_ = new List<Research>();
    public class Research
    {
        public string name, desc;
        public float cost;
        public int MaxLevel;

        public Research(string _name, string _desc, float _cost, int _MaxLevel)
        {
            name = _name;
            desc = _desc;
            cost = _cost;
            MaxLevel = _MaxLevel;
        }
    }
	// Use this for initialization
    void Start () {
        // Order must match the enum, from AutoDeploy at index 0 to Warp Drive at 3.
        Research_.Add(new Research("AutoDeploy"         , "Enables automatic deploying of ships to target", 250, 1));
        Research_.Add(new Research("Planet Shields"     , "Level I: Enables Planet Shields.\nLevel II+: Increases Shield Generation Rate", 100, 20));
        Research_.Add(new Research("Ship Construction"  , "Level I: Enables Ship Construction.\nLevel II+: Increases Ship Construction Rate", 100, 25));
        Research_.Add(new Research("Warp Drive"         , "Level I: Enables Warp-Drive.\nLevel II+: Increase Ship Speed", 100, 5));
	}
}
