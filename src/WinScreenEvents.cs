/*
 * Button handlers for the win screen: reload the test scene or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WinScreenEvents : MonoBehaviour {
    
    public void playAgain()
    {
        SceneManager.LoadScene("test");
    }

    public void quitGame()
    {
        Application.Quit();
    }
}
