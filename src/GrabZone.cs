/*
 * Reloads the current scene, restarting the level, when a character collider enters this trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GrabZone : MonoBehaviour {

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Character Colliders"))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
