/*
 * Starts the Rest animation at a random phase and its sound after up to two seconds.
 */
using UnityEngine;

public class Pup : MonoBehaviour {

    Animator anim;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();

        float startTime = Random.Range(0f, 1);
        anim.Play("Rest", -1, startTime);

        float startDelay = Random.Range(0, 2f);
        GetComponent<AudioSource>().PlayDelayed(startDelay);
    }
}
