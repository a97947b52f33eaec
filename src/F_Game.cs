/*
 * Button handlers for the game scene: going back to the main menu, cycling the trust statistic
 * shown, and answering another faction's alliance request.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class F_Game : MonoBehaviour
{


    public void Load_MainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void ChangeCurrentTrustStat(bool isLeft)
    {
        // Cycles through 1 to 8 and wraps around: left from 1 goes to 8, and right from 8 goes to
        // 1.
        if (isLeft == true)
        {
            if (GlobalVar.currentTrustStat != 1)
            {
                GlobalVar.currentTrustStat--;
            }
            else
            {
                GlobalVar.currentTrustStat = 8;
            }
        }
        else
        {
            if (GlobalVar.currentTrustStat != 8)
            {
                GlobalVar.currentTrustStat++;
            }
            else
            {
                GlobalVar.currentTrustStat = 1;
            }
        }
    }

    public void Accept_Notification()
    {
        // The asker is read before it is reset to 0 below, so the alliance is formed with the
        // faction that asked.
        GlobalFunctions.Form_Alliance(GameObject.Find("Scripts").GetComponent<GameScript>(), GlobalVar.diploAsker, (int)GlobalVar.playerFaction);

        GlobalVar.diploAsker = 0;
        GlobalFunctions.Close_Notification();
    }

    public void Decline_Notification()
    {
        GlobalFunctions.Decline_Alliance(GameObject.Find("Scripts").GetComponent<GameScript>(), GlobalVar.diploAsker, (int)GlobalVar.playerFaction);

        GlobalVar.diploAsker = 0;
        GlobalFunctions.Close_Notification();

    }


}
