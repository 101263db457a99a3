/*
 * A collectible that adds one to the manager's score and removes itself when a character collider
 * enters.
 */
using UnityEngine;

public class Fish : MonoBehaviour {

    public GameValuesManager gvm;

	// Use this for initialization
	void Start () {
	
	}

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Character Colliders"))
        {
            gvm.getFish();
            Destroy(gameObject);
        }
    }
}
