/*
 * Shows the faction index in GlobalVar.currentTrustStat, and changes the text and colour only when
 * that value differs from what is displayed.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrustCurrent : MonoBehaviour {

	void Update ()
    {
        if (transform.GetComponent<Text>().text != GlobalVar.currentTrustStat.ToString())
        {
            transform.GetComponent<Text>().text = GlobalVar.currentTrustStat.ToString();
            GetComponent<Text>().color = GlobalVar.Colour[GlobalVar.currentTrustStat] + new Color(0,0,0,0.75f);
        }
    }
}
