/*
 * Button handler that returns to the MainMenu scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class F_Settings : MonoBehaviour
{
    public F_Settings() { }

    public void OpenMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
