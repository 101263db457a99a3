/*
 * Drives the human form on land: horizontal input walks it, a Swim press whistles and spawns a
 * seduction sphere, and sinking below the water plane hands control to the seal.
 */
using UnityEngine;

public class CharHuman : MonoBehaviour {

    Animator anim;
    public GameValuesManager gvm;
    public Transform waterPlane;

    public AudioClip splashAudio;
    public AudioClip whistle;
    public GameObject seductionSphere;

    public float speed = 1;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {

        float horiInput = Input.GetAxis("Horizontal");

        // Pins x to zero and strips pitch and roll so movement stays in the side-on plane.
        transform.position = new Vector3(0, transform.position.y, transform.position.z);
        transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);

        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Whistle")) {
            // Abs keeps only the input's magnitude; direction comes from the facing set below,
            // since Translate moves along local z.
            transform.Translate(new Vector3(0, 0, Mathf.Abs(horiInput) * speed));

            anim.SetBool("walking", !(horiInput == 0));

            if (Input.GetButtonDown("Swim")) {
                anim.Play("Whistle");
                AudioSource.PlayClipAtPoint(whistle, transform.position);
                Instantiate(seductionSphere, transform.position, Quaternion.identity);
            }
        }

        if (horiInput > 0) {
            transform.rotation = Quaternion.Euler(0, 180, 0);
        }
        else if (horiInput < 0) {
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }

        // Shapeshift requirements
        if(transform.position.y < waterPlane.position.y)
        {
            AudioSource.PlayClipAtPoint(splashAudio, transform.position);
            // Dropping 10 units means the seal, which copies this position, starts well below the
            // surface.
            transform.position = new Vector3(transform.position.x, transform.position.y - 10, transform.position.z);
            gvm.shapeshift(true);
        }
	}
}
