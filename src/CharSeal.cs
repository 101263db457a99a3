/*
 * Controls the seal form: underwater, holding Swim pushes it along its facing while horizontal
 * input rolls it, and releasing lets it drift and level out. Crossing the water plane toggles
 * gravity, drag and a splash, and once out of the water, ground within 10 units below turns it
 * back into the human.
 */
using UnityEngine;

public class CharSeal : MonoBehaviour {

    Animator anim;

    bool swimming;
    bool aboveWater;
    public Transform waterPlane;

    public float rotateSpeed;
    public float swimSpeed;

    Rigidbody mRigidbody;

    public GameValuesManager gvm;
    public AudioClip splashAudio;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
        mRigidbody = GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {

        transform.position = new Vector3(0, transform.position.y, transform.position.z);

        if(!aboveWater)
        {

            if (Input.GetButtonDown("Swim"))
            {
                anim.CrossFade("Swim", 0.1f);
                swimming = true;
            }

            if (!Input.GetButton("Swim") && swimming)
            {
                anim.CrossFade("Rest", 0.1f);
                swimming = false;
            }

            if (swimming)
            {
                transform.Rotate(new Vector3(0, 0, rotateSpeed * Input.GetAxis("Horizontal")));
                // Rebuilds the rotation with yaw fixed at 270 so only the z roll from input
                // survives.
                transform.rotation = Quaternion.Euler(0, 270, transform.eulerAngles.z);
            }
            else
            {
                // Eases the roll toward zero, closing a deltaTime share of the remaining gap each
                // frame.
                float alignNewAngle = Mathf.LerpAngle(transform.rotation.eulerAngles.z, 0, Time.deltaTime);
                transform.rotation = Quaternion.Euler(0, 270, alignNewAngle);
            }

            // No gravity and higher drag underwater make the seal float and coast to a stop.
            mRigidbody.useGravity = false;
            mRigidbody.drag = 0.4f;
        }
        else
        {
            mRigidbody.useGravity = true;
            mRigidbody.drag = 0.1f;
        }

        // If character is above water, with splash sound
        if (transform.position.y > waterPlane.position.y && !aboveWater)
        {
            aboveWater = true;
            AudioSource.PlayClipAtPoint(splashAudio, transform.position);
        }

        if (transform.position.y < waterPlane.position.y && aboveWater)
        {
            aboveWater = false;
            AudioSource.PlayClipAtPoint(splashAudio, transform.position);
        }
	}

    void FixedUpdate()
    {
        if (!aboveWater)
        {
            if (swimming)
            {
                mRigidbody.AddForce(-transform.right * swimSpeed);
            }
        } else
        {
            // Shapeshift Requirements
            RaycastHit hit;
            // A ray of length 10 straight down; any hit counts as land beneath the airborne seal.
            if(Physics.Raycast(transform.position, Vector3.down, out hit, 10))
            {
                gvm.shapeshift(false);
                // Cleared so the seal runs in water mode when it is next activated.
                aboveWater = false;
            }
        }
    }
}
