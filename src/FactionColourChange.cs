/*
 * Tints the RawImage with GlobalVar.Colour at the number after the parent name's underscore,
 * adding 0.75 to alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class FactionColourChange : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
        GetComponent<RawImage>().color = GlobalVar.Colour[int.Parse(transform.parent.name.Split('_')[1])] + new Color(0,0,0,0.75f);
	}
}
