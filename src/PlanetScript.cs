/*
 * Runs one planet node of a linked map. In Start it scales itself and sets base rates from its
 * size, resolves its neighbour objects from connections, draws one line per link and creates a
 * hidden direction pointer as its last child. Each Update grows units and shields from the owner
 * faction's research levels, handles change of owner, spreads needHelp values between neighbours
 * of the same owner and auto-sends ships along a set route. Mouse down and up drive selection,
 * manual sends through SpawnShip and route setting, using GlobalVar.selectedPlanet and
 * selectedPlanet2, which every planet shares. Child indices are fixed: 0 ring, 1 unit text, 2
 * shield text, 3 needHelp text, 4 type letter.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PlanetScript : MonoBehaviour {
	/// <summary>
	/// Shared by every planet: the unit price ChangeType deducts on each call.
	/// </summary>
	public static float upgradeCost = 10;
	public enum Type{Balanced, Research, Defensive, Aggressive};
	public enum Size{Small, Medium, Large};
	/*-----------------------------------------------------*/
	public GameObject ScriptHolder;

	public int id;
	public bool 	selected = false;
	/// <summary>
	/// Index into GlobalVar.Colour and the GameScript faction array; 0 means unowned, which skips
	/// unit growth and the ownedWorlds bookkeeping.
	/// </summary>
	public int 		ownedBy = 0;			//-1 is Rouge, 0 is NotOwned
	/// <summary>
	/// Starts at 99 so the first Update sees a change of owner and sets the colour, while the
	/// ownedWorlds decrement skips both 0 and 99.
	/// </summary>
	private int 	lastOwned = 99;

	private TextMesh textUnits;		//Reference to GameObject TextMesh
	public float units = 0;			//Current units in planet

	public float shields = 0;		//Current shields in planet
	private float shieldRate;		//Current shield generation rate
	private float spawnSpeed;		//Current unit spawn rate

	public float max_Shields = 2500;
	public float max_Units = 5000;
	/// <summary>
	/// Base rates set by size in Start; ChangeType always derives spawnSpeed and shieldRate from
	/// these, so repeated type changes do not compound.
	/// </summary>
	private float o_shieldRate = 0.15f;
	private float o_spawnSpeed = 0.075f;

	/// <summary>
	/// Id of the planet ships auto-deploy to; 0 means no route.
	/// </summary>
	public int 	route = 0;
	private GameObject 	routePlanet;
	private Quaternion startRot;
	private Quaternion newRot;
    /// <summary>
    /// Counts down in game time; auto-deploy fires at 0 or below and SpawnShip resets it to
    /// o_autoTimer.
    /// </summary>
    public float autoTimer = 10;
    private float o_autoTimer = 10;
    /// <summary>
    /// Added to child 0's scale while selected, so 1.01 becomes 1.26; Update compares against
    /// scaleOriginal to tell the two states apart.
    /// </summary>
    private Vector3 scaleChange = new Vector3(0.25f, 0.25f, 0.25f);
    private Vector3 scaleOriginal = new Vector3(1.01f, 1.01f, 1.01f);		//Size change
	public Size _size;
    public Type _type;
    public bool isDeadend = false;
    /// <summary>
    /// Read from this planet's Orbit components in Start and copied onto the ships it spawns.
    /// </summary>
    private int orbit_Global, orbit_Local;
    public bool retreating;
    /// <summary>
    /// 1000 marks a hostile neighbour and 1005 a rival one; other values come from same-owner
    /// neighbours minus one per hop, so higher values lie nearer a front.
    /// </summary>
    public int needHelp = 0;
    public float[] trust_Manip = new float[(int)GlobalVar.Faction.Total];
    /*-----------------------------------------------------*/
    public List<int> connections	= new List<int>();			//List of planets connected
	public List<GameObject> ship = new List<GameObject>();		//List of ships sent to this planet
	public GameObject[] c_go = new GameObject[0];
	/// <summary>
	/// Every object tagged Planet, cached in Start for the change-of-owner check.
	/// </summary>
	private GameObject[] planets;
    /*-----------------------------------------------------*/
    void Start () {

		// Small halves base spawn, hides the shield text (child 2) and has no shield generation;
		// Large doubles both rates; Medium keeps the defaults.
		switch(_size){
			case Size.Small:
				transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
				o_spawnSpeed 		*= 0.5f;

                transform.GetChild(2).gameObject.SetActive(false);

                o_shieldRate = 0;
                break;
			case Size.Medium:
					transform.localScale = new Vector3(5f, 5f, 5f);
				break;
			case Size.Large:
					transform.localScale = new Vector3(10f, 10f, 10f);
				o_spawnSpeed 		*= 2;
				o_shieldRate 		*= 2;
				break;
			default:
				Debug.Log("Error in _size switch in PlanetScript, Start()");
				break;
		}
		spawnSpeed = o_spawnSpeed;
        // ChangeType deducts upgradeCost, which the following addition puts back: a planet placed
        // with 0 units goes to -10 and returns to 0.
        ChangeType(Type.Balanced);
		/*-----------------------------------------------*/
		
		
		units += upgradeCost;
        textUnits = gameObject.transform.GetChild(1).GetComponent<TextMesh>(); 		//Define TextMesh by finding the correct Child
		// The id is the name prefix, so "12_Planet" gets 12; a non-numeric prefix makes int.Parse
		// throw.
		id = int.Parse(gameObject.name.Split('_')[0]);
        textUnits.text = (units).ToString();										//Update text
		DrawLines();

        Orbit[] orbits = GetComponents<Orbit>();
        foreach(Orbit o in orbits)
        {
            if (o.isGlobal == true)
                orbit_Global = o.orbit;
            else
                orbit_Local = o.orbit;
        }

        // Parented after the other children, so code taking the last child reaches this pointer;
        // its starting rotation is kept as startRot, the base every later aim is applied from.
        GameObject pointer = Instantiate(Resources.Load("_Pointer", typeof(GameObject))) as GameObject;
		pointer.transform.position = (gameObject.transform.position - Vector3.forward);
		pointer.transform.parent = gameObject.transform;
		pointer.transform.name = gameObject.name.Split('_')[0] +"_Pointer";
		if (_size == Size.Small)
			pointer.transform.localScale *= 0.5f;
		else if (_size == Size.Large)
			pointer.transform.localScale *= 2f;
		pointer.SetActive(false) ;
		startRot = pointer.transform.rotation;
		newRot = startRot;

        // A single link makes a dead end, which also doubles trust loss in Update.
        if(connections.Count == 1)
        {
            isDeadend = true;
        }
        // c_go is only rebuilt when there are connections; a planet with none keeps it empty.
        if (connections.Count != 0) { 
            c_go = new GameObject[connections.Count];
            for(int x = 0; x < connections.Count; x++) { 
                c_go[x] = GameObject.Find(connections[x] + "_Planet");
            }
        }

        planets = GameObject.FindGameObjectsWithTag("Planet");
        ScriptHolder = GameObject.Find("Scripts");
        // Child 3 shows needHelp and is hidden unless beacons are on.
        if(!GlobalVar.isBeacons)
            transform.GetChild(3).gameObject.SetActive(false);
    }
	void Update () {
        // Counts down every frame even without a route, so a planet given a route after a long
        // idle deploys at once if Warp Drive is researched.
        autoTimer -= Time.deltaTime * GlobalVar.GameSpeed;
     
        if (route != 0) {
			// routePlanet is looked up again only when missing or when its name prefix no longer
			// matches route.
			if (!routePlanet || routePlanet.name.Split('_')[0] != route.ToString() ){
				routePlanet = GameObject.Find(route + "_Planet");
			}
			// The stored aim is reapplied every frame.
			transform.FindChild(id + "_Pointer").rotation = newRot;

            // For non-player owners: when the route target needs less help than this planet, the
            // route moves to a neighbour that needs more, and with several the last in c_go order
            // wins; a planet in emergency drops its route and stops auto-deploying.
            if (ownedBy != (int)GlobalVar.playerFaction) { 
                if(needHelp != 1005 && needHelp != 1000)
                {
                    if(routePlanet.GetComponent<PlanetScript>().needHelp < needHelp)
                    {
                        foreach(GameObject g in c_go)
                        {
                            if (g.GetComponent<PlanetScript>().needHelp > needHelp)
                                route = g.GetComponent<PlanetScript>().id;
                        }
                    }
                }
                else
                    route = 0;
            }
			// Auto-deploy fires only when the timer has run out and the owner has at least one
			// level of Warp Drive; SpawnShip resets autoTimer to 10 on success.
			if (autoTimer <= 0 && ScriptHolder.GetComponent<GameScript>().faction[ownedBy].Research[(int)ResearchInfo.ResearchType.WarpDrive] > 0) {
				SpawnShip(gameObject, routePlanet, 100);
			}

		}

		// selectedPlanet2, the route target chosen on mouse-up, is highlighted as well as the
		// selected planet.
		if(id == GlobalVar.selectedPlanet2 && gameObject.transform.GetChild(0).gameObject.transform.localScale == scaleOriginal)
			selected = true;
		if(selected == true && gameObject.transform.GetChild(0).gameObject.transform.localScale == scaleOriginal)				//If being selected and not selected already
			gameObject.transform.GetChild(0).gameObject.transform.localScale += scaleChange;
		else if(selected == false && gameObject.transform.GetChild(0).gameObject.transform.localScale != scaleOriginal) {		//If not being selected and not reset
			gameObject.transform.GetChild(0).gameObject.transform.localScale = scaleOriginal;
		}

        // New Owner:
        if(lastOwned != ownedBy) {
            if(lastOwned != 0 && lastOwned != 99) {  // Reduce ownedWorlds if not owned by nobody
                ScriptHolder.GetComponent<GameScript>().faction[lastOwned].ownedWorlds--;
                if(ScriptHolder.GetComponent<GameScript>().faction[lastOwned].ownedWorlds == 0) {
                    ScriptHolder.GetComponent<GameScript>().faction[lastOwned].isAlive = false;
                }
            }

			if(GlobalVar.selectedPlanet == id) 						//If planet is SELECTED and CHANGES OWNERSHIP, DESELECT ALL
                DeselectPlanets();
			route = 0;
            if (gameObject.transform.GetChild(gameObject.transform.childCount -1).gameObject)
                gameObject.transform.GetChild(gameObject.transform.childCount - 1).gameObject.SetActive(false);
			retreating = false;
			_type = Type.Balanced;
            // Between them the two tests match every planet the previous owner still holds, so an
            // emergency code is cleared whenever that owner keeps at least one planet.
            if(needHelp == 1000 || needHelp == 1005) // When a Planet changes ownership, needHelp DOES NOT Change
            {
                foreach(GameObject p in planets)
                {
                    if(p.GetComponent<PlanetScript>().ownedBy == (lastOwned) && p.GetComponent<PlanetScript>().needHelp != 1000)
                        needHelp = 0;
                    else if(p.GetComponent<PlanetScript>().ownedBy == (lastOwned) && p.GetComponent<PlanetScript>().needHelp != 1005)
                        needHelp = 0;
                }
            }
            SetColour();
            lastOwned = ownedBy;
        };

		// Unowned planets neither grow nor refresh their labels.
		if(ownedBy != 0) {
            // Growth is spawnSpeed times the Ship Construction level in game time: Medium Balanced
            // 0.075 at level 2 with GameSpeed 1 gives 0.15 units a second, and level 0 gives none.
            if(units < max_Units)
                units += spawnSpeed * ScriptHolder.GetComponent<GameScript>().faction[ownedBy].Research[(int)ResearchInfo.ResearchType.ShipConstruction] * Time.deltaTime * GlobalVar.GameSpeed;
            else
                units = max_Units;
			textUnits.text = units.ToString("0");

			if(shields < max_Shields) {
				// Uses half the Planet Shields level: Medium Balanced 0.15 at level 2 adds 0.15
				// shields a second.
				shields += shieldRate * (ScriptHolder.GetComponent<GameScript>().faction[ownedBy].Research[(int)ResearchInfo.ResearchType.PlanetShields]*0.5f) * Time.deltaTime * GlobalVar.GameSpeed;
			}
            gameObject.transform.GetChild(2).gameObject.GetComponent<TextMesh>().text = Mathf.Round(shields).ToString();

            // AI UPDATE ALLIES AND RIVALS
            foreach(GameObject c in c_go)     //Enemy nearby
            {
                if (c.GetComponent<PlanetScript>().ownedBy != ownedBy && c.GetComponent<PlanetScript>().ownedBy != 0 && c.GetComponent<PlanetScript>().ownedBy != ScriptHolder.GetComponent<GameScript>().faction[ownedBy].ally)
                {
                    ScriptHolder.GetComponent<GameScript>().faction[ownedBy].trust[c.GetComponent<PlanetScript>().ownedBy] -=  1f * (Time.deltaTime * GlobalVar.GameSpeed) * (1f / connections.Count);
                    if (connections.Count == 1)
                    {
                        ScriptHolder.GetComponent<GameScript>().faction[ownedBy].trust[c.GetComponent<PlanetScript>().ownedBy] -= 1f * (Time.deltaTime * GlobalVar.GameSpeed) * (1f / connections.Count);
                    }
                    if (c.GetComponent<PlanetScript>().ownedBy == ScriptHolder.GetComponent<GameScript>().faction[ownedBy].rival)
                        needHelp = 1005;
                    else
                        needHelp = 1000; // Emergency!
                    break;
                }
                else
                {
                    needHelp = 0;
                }
            }
            // Outside an emergency needHelp becomes the highest same-owner neighbour value minus
            // one, so a neighbour at 1000 gives 999 and two hops give 998.
            if (needHelp != 1000 && needHelp != 1005)  // Not in emergency
            {
                for(int i = 0; i < c_go.Length; i++)
                {
                    if (c_go[i].GetComponent<PlanetScript>().needHelp > needHelp && c_go[i].GetComponent<PlanetScript>().ownedBy == ownedBy)
                        needHelp = c_go[i].GetComponent<PlanetScript>().needHelp - 1;
                }
                // With no player faction and beacons on, the ring is enlarged to 1.3 only during
                // an emergency.
                if (GlobalVar.playerFaction == GlobalVar.Faction.Total && GlobalVar.isBeacons)
                {
                    gameObject.transform.GetChild(0).gameObject.transform.localScale = new Vector3(1.01f, 1.01f, 1.01f);
                }
            }
            else //In Emergency
            {
                if (GlobalVar.playerFaction == GlobalVar.Faction.Total && GlobalVar.isBeacons)
                {
                    gameObject.transform.GetChild(0).gameObject.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                }
            }

            // Child 4 shows the type letter.
            if (_type == Type.Aggressive)
            {
                transform.GetChild(4).GetComponent<TextMesh>().text = "M";
            }
            else if (_type == Type.Balanced)
            {
                transform.GetChild(4).GetComponent<TextMesh>().text = "B";
            }
            else if (_type == Type.Defensive)
            {
                transform.GetChild(4).GetComponent<TextMesh>().text = "D";
            }
            else if (_type == Type.Research)
            {
                transform.GetChild(4).GetComponent<TextMesh>().text = "R";
            }
            transform.GetChild(3).GetComponent<TextMesh>().text = needHelp.ToString();
        }
	}
	/*-----------------------------------------------------*/
	void OnMouseDown() {
		if(GlobalVar.selectedPlanet == 0) {												//If nothing is selected
			if(ownedBy == (int)GlobalVar.playerFaction) {																			//Is this yours
				DeselectPlanets();
				GlobalVar.selectedPlanet = id;
				selected = true;
			}
		}  else {																		//A Planet is selected
            // A ship is sent only when the clicked planet links to the selected one, no route
            // target is pending and Warp Drive is at least level 1.
            if(connections.Contains(GlobalVar.selectedPlanet) && GlobalVar.selectedPlanet2 == 0 && ScriptHolder.GetComponent<GameScript>().faction[(int)GlobalVar.playerFaction].Research[(int)ResearchInfo.ResearchType.WarpDrive] >= 1) {
				// The source is the selected planet and the destination this one, using
				// GlobalVar.SendPercent of the source's units.
				SpawnShip(GameObject.Find(GlobalVar.selectedPlanet + "_Planet"), gameObject, GlobalVar.SendPercent);
			}
			// Clicking the selected planet again hides its pointer and clears its route.
			if(id == GlobalVar.selectedPlanet) {
                transform.GetChild(transform.childCount - 1).gameObject.SetActive(false);
                route = 0;
			}
			// Every click made while a planet is selected ends with nothing selected, whether or
			// not a ship was sent.
			DeselectPlanets();
		}
	}

	void SetColour() {																	//Sets colour with GlobalVar

        // Tints child 0; reading .material gives this renderer its own material instance.
        Renderer renderer = gameObject.transform.GetChild(0).GetComponent<Renderer>();

        renderer.material.SetColor("_TintColor", GlobalVar.Colour[ownedBy]);
	}

	void DeselectPlanets() {															//Deselect All
		PlanetScript[] allPlanets = (PlanetScript[])FindObjectsOfType(typeof(PlanetScript));
		foreach (PlanetScript p in allPlanets) {
			if(p.selected == true)
				p.selected = false;
		}
		GlobalVar.selectedPlanet = 0;
		GlobalVar.selectedPlanet2 = 0;
	}

	/// <summary>
	/// Unity calls OnMouseUp on the object where the press began, so this planet is the route
	/// source and the raycast finds the planet under the release point.
	/// </summary>
	void OnMouseUp() {																	//Create Routes
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit)) {												//Hit Registered
			string[] hitParts = hit.collider.name.Split('_');
			// Names of hit colliders must contain an underscore, or hitParts[1] throws.
			if(hitParts[1] == "Planet") {													//Its a planet
				if(hit.collider.gameObject.GetComponent<PlanetScript>().connections.Contains(id)) {			//Is it Route
					// Routes need this planet owned by the player, the target not the player's
					// ally, and Auto Deploy researched.
					if(ownedBy == (int)GlobalVar.playerFaction && hit.collider.gameObject.GetComponent<PlanetScript>().ownedBy != GameObject.Find("Scripts").GetComponent<GameScript>().faction[(int)GlobalVar.playerFaction].ally && ScriptHolder.GetComponent<GameScript>().faction[(int)GlobalVar.playerFaction].Research[(int)ResearchInfo.ResearchType.AutoDeploy] >= 1) {
						int hitId = int.Parse(hitParts[0]);

						// Releasing over the selected planet leaves selectedPlanet2 unchanged, so
						// route takes whatever it already held.
						if(GlobalVar.selectedPlanet != hitId)
							GlobalVar.selectedPlanet2 = hitId;

						GameObject child = transform.FindChild(id + "_Pointer").gameObject;
						child.SetActive(true);

						route = GlobalVar.selectedPlanet2;
						routePlanet = GameObject.Find(route + "_Planet");
												//Set Pointer Here.
						CalculateAngle(child, hit.collider.gameObject);
						// Saved so Update can reapply the aim each frame.
						newRot = child.transform.rotation;
						DeselectPlanets();
					}
				}
			}
		}
	}

	/// <summary>
	/// Creates one LineRenderer per link not already drawn from either end. Link index 0 from
	/// "5_Planet" to 7 is named "5_Planet_0_7_LINE", so split parts 0 and 3 are the two ids
	/// CheckDups compares.
	/// </summary>
	private void DrawLines() {
		GameObject[] lineObjects = new GameObject[connections.Count];
		for(int i = 0 ; i < connections.Count ; i++) {
			if(CheckDups(i)) {
				lineObjects[i] = new GameObject();
				lineObjects[i].name = gameObject.transform.name + "_" + i + "_" + connections[i] + "_LINE";
                lineObjects[i].transform.position = (gameObject.transform.position);             
                
                lineObjects[i].AddComponent<LineRenderer>();
				LineRenderer lRend 		= lineObjects[i].GetComponent<LineRenderer>();
				lRend.numPositions 		= 2;
				lRend.SetPosition(0, lineObjects[i].transform.position);
                GameObject otherPlanet = GameObject.Find(connections[i] + "_Planet");
				lRend.SetPosition(1, otherPlanet.transform.position);
				lRend.material 			= Resources.Load("lineMAT", typeof(Material)) as Material;
				lRend.startWidth 		= 10;
				lRend.endWidth 			= 10;
                float distance          = Vector3.Distance(lineObjects[i].transform.position, otherPlanet.transform.position);
                // Tiling grows with length: planets 250 apart give 2.5 repeats.
                lRend.material.SetTextureScale("_MainTex", new Vector2(distance / 100, 1));    // Set tiling based on distance

                lRend.material.SetColor("_EmissionColor", Color.white);
                lineObjects[i].AddComponent<LineUpdate>();
                lineObjects[i].GetComponent<LineUpdate>().from = gameObject;
                lineObjects[i].GetComponent<LineUpdate>().to = otherPlanet;
			}
		}
	}

	/// <summary>
	/// Returns false when any LineRenderer already joins this planet and connections[i] in either
	/// direction; every LineRenderer in the scene needs at least four underscore parts in its name
	/// or the indexing throws.
	/// </summary>
	bool CheckDups(int i) {																//Checks to see if a line already exists on same path

		LineRenderer[] lines 		= (LineRenderer[])FindObjectsOfType(typeof(LineRenderer));
		foreach(LineRenderer l in lines) {
			string[] lineParts 		= l.name.Split('_');
			string[] ownParts 	= gameObject.transform.name.Split('_');		//Lines will always be owned b y own planet in start
			if(lineParts[0] == ownParts[0]) {	//The From
				if(lineParts[3] == connections[i].ToString())		//To is owned by connections
					return false;
			}
			if(lineParts[0] == connections[i].ToString() && lineParts[3] == ownParts[0]) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// percent is capped at 100; a send needs the origin to hold more than 1 unit and
	/// GlobalVar.SendPercent of them to exceed 1. The ship joins the target's ship list, is named
	/// "&lt;originId&gt;_&lt;targetId&gt;_SHIP", starts at the origin and faces the target. Returns
	/// whether a ship was sent.
	/// </summary>
	public bool SpawnShip(GameObject origin, GameObject target, float percent = 100) {		//Spawns ships with 100 value
        if (percent > 100) percent = 100;
		if(origin.GetComponent<PlanetScript>().units > 1f && (origin.GetComponent<PlanetScript>().units*(GlobalVar.SendPercent/100f)) > 1) {						//Is there space and is there enough units go out?... true means yes
			target.GetComponent<PlanetScript>().ship.Add((GameObject)Instantiate(Resources.Load("_Ship")));
			target.GetComponent<PlanetScript>().ship[target.GetComponent<PlanetScript>().ship.Count - 1].name = origin.name.Split('_')[0] + "_" + target.transform.name.Split('_')[0] + "_SHIP";
			target.GetComponent<PlanetScript>().ship[target.GetComponent<PlanetScript>().ship.Count - 1].transform.position = origin.transform.position;
			CalculateAngle(target.GetComponent<PlanetScript>().ship[target.GetComponent<PlanetScript>().ship.Count - 1], target);
			
			// Rounded before and after the percentage: 47.6 units at 25 percent gives 48, then 12,
			// leaving 35.6.
			float sentUnits = Mathf.Round(origin.GetComponent<PlanetScript>().units);
			sentUnits *= (percent / 100);											//Send %
			sentUnits = Mathf.Round(sentUnits);
            // Add to ship
			target.GetComponent<PlanetScript>().ship[target.GetComponent<PlanetScript>().ship.Count - 1].transform.GetChild(0).transform.GetChild(0).GetComponent<TextMesh>().text = sentUnits.ToString();
			// shipID is the ship's index in the target's list.
			target.GetComponent<PlanetScript>().ship[target.GetComponent<PlanetScript>().ship.Count - 1].transform.GetChild(0).GetComponent<ShipScript>().shipID = target.GetComponent<PlanetScript>().ship.Count - 1;
			origin.GetComponent<PlanetScript>().units -= sentUnits;		//Subtract origin
            // Restarts the origin's auto-deploy countdown.
            origin.GetComponent<PlanetScript>().autoTimer = o_autoTimer;

            // The orbit values are this planet's own; with both set the ship gets two Orbit
            // components, and the one not flagged global takes the local value.
            if (GlobalVar.isOrbitG == true || GlobalVar.isOrbitL == true) { 
                if (orbit_Global != 0) {
                    target.GetComponent<PlanetScript>().ship[target.GetComponent<PlanetScript>().ship.Count - 1].AddComponent<Orbit>();
                    target.GetComponent<PlanetScript>().ship[target.GetComponent<PlanetScript>().ship.Count - 1].GetComponent<Orbit>().orbit = orbit_Global;
                    target.GetComponent<PlanetScript>().ship[target.GetComponent<PlanetScript>().ship.Count - 1].GetComponent<Orbit>().isGlobal = true;

                }
                if (orbit_Local != 0) {
                    target.GetComponent<PlanetScript>().ship[target.GetComponent<PlanetScript>().ship.Count - 1].AddComponent<Orbit>();
                    if (orbit_Global != 0) {
                        Orbit[] orbits = target.GetComponent<PlanetScript>().ship[target.GetComponent<PlanetScript>().ship.Count - 1].GetComponents<Orbit>();
                        foreach(Orbit o in orbits)
                        {
                            if (!o.isGlobal)
                                o.orbit = orbit_Local;
                        }
                        
                    }
                    else
                        target.GetComponent<PlanetScript>().ship[target.GetComponent<PlanetScript>().ship.Count - 1].GetComponent<Orbit>().orbit = orbit_Local;
                }
            }
            return true;
		}
		return false;
	}

	/// <summary>
	/// Turns origin about z to face target. With a and b the x and y offsets and c the distance,
	/// the law of cosines gives the angle from the y axis, turned into degrees by 57.29578 (180
	/// over pi). Straight up, a 0, b 5, c 5, gives 0; straight right gives -90.
	/// </summary>
	private void CalculateAngle(GameObject origin, GameObject target) {					//Calculate angled and sets up percentage for ships
		float c = Vector3.Distance(target.transform.position, origin.transform.position);
		float a = target.transform.position.x - origin.transform.position.x;
		float b = target.transform.position.y - origin.transform.position.y;
		float B = 0;
		
		// A y offset within 1e-7 of zero counts as level, avoiding division by zero.
		if(b == 0 || (b < 0.0000001f && b > -0.0000001f)) {
			if(a > 0)
				B = -90;
			else
				B = 90;
		}else{
			
			B = Mathf.Acos(((Mathf.Pow(b, 2)) + (Mathf.Pow(c, 2)) - (Mathf.Pow(a, 2))) / (2 * b * c));
			B *= 57.29578f;
							
			// Targets to the right get a negative, clockwise turn.
			if(a > 0){
				B = -B;
			}
		}
        // Pointers are reset to startRot first so aims do not pile up; ships turn from their spawn
        // rotation. Names need an underscore.
        if(origin.name.Split('_')[1] == "Pointer")
        {
            origin.transform.rotation = startRot;
        }
		origin.transform.Rotate(Vector3.forward, B);
	}

    /// <summary>
    /// Each call costs upgradeCost units, even when re-choosing the current type. Research and
    /// Aggressive zero shields and their generation, Defensive doubles generation and adds 10
    /// shields, Research and Defensive halve spawning, Aggressive raises it by half, and Research
    /// sets the owner faction's researchRate to 0.4.
    /// </summary>
    public void ChangeType(Type type_)
    {
        units -= upgradeCost;

        _type = type_;
        switch(_type) 
        {
            case Type.Balanced:
                spawnSpeed = o_spawnSpeed;
                shieldRate = o_shieldRate;
                break;
            case Type.Research:
                spawnSpeed = o_spawnSpeed * 0.5f;
                shields = 0;
                shieldRate = o_shieldRate * 0;
                GameObject.Find("Scripts").GetComponent<GameScript>().faction[ownedBy].researchRate = 0.4f;
                break;
            case Type.Defensive:
                spawnSpeed = o_spawnSpeed * 0.5f;
                shieldRate = o_shieldRate * 2;
                shields += 10;
                break;
            case Type.Aggressive:
                spawnSpeed = o_spawnSpeed * 1.5f;
                shields = 0;
                shieldRate = o_shieldRate * 0;
                break;
            default:
                Debug.Log("ERROR in _type switch in ChangeType in PlanetScript " + type_);
                break;
        }
    }

}
