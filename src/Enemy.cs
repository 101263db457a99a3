/*
 * While guarding, teleports to the opposite guard post whenever the camera target passes beyond
 * either post. Once GetSeduced is called it stops guarding for good, walks to the target's
 * position recorded at that moment, and plays Confused on arrival.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

    public Transform guardPostLeft;
    public Transform guardPostRight;

    public GameValuesManager gvm;

    bool guarding = true;
    Vector3 lastKnownPlayerLoc;

    Animator anim;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	    if(guarding)
        {
            // If player crosses over to left side, move to right side
            if(gvm.getCurrentCameraTarget().position.z < guardPostLeft.position.z)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, guardPostRight.position.z);
                transform.rotation = Quaternion.Euler(0, 180, 0);
            }

            if (gvm.getCurrentCameraTarget().position.z > guardPostRight.position.z)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, guardPostLeft.position.z);
                transform.rotation = Quaternion.Euler(0, 0, 0);
            }
        }
        else
        {
            // Goes to last known location and plays "I can't find you" animation
            if(lastKnownPlayerLoc.z + 1 < transform.position.z)
            {
                transform.rotation = Quaternion.Euler(0, 180, 0);
                // A fixed 0.07 per frame, so walking speed depends on frame rate.
                transform.Translate(new Vector3(0, 0, 0.07f));
            }
            else if (lastKnownPlayerLoc.z - 1 > transform.position.z)
            {
                transform.rotation = Quaternion.Euler(0, 0, 0);
                transform.Translate(new Vector3(0, 0, 0.07f));
            }
            else
            {
                anim.CrossFade("Confused", 0.2f);
            }
        }
	}

    public void GetSeduced()
    {
        guarding = false;
        // Copied once, so later player movement is not followed.
        lastKnownPlayerLoc = gvm.getCurrentCameraTarget().position;
        anim.CrossFade("Walk", 0.2f);
    }
}
