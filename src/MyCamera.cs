/*
 * Each physics step, eases the camera so the target lands at screen centre, distance units away.
 */
using UnityEngine;

public class MyCamera : MonoBehaviour {

    public Transform target;
    public float distance;

    public float dampening = 0.15f;
    Vector3 velocity = Vector3.zero;

	// Use this for initialization
	void Start () {
	
	}

    void FixedUpdate()
    {
        // Offset from the centre world point to the target.
        Vector3 point = target.position - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.5f, distance));
        transform.position = Vector3.SmoothDamp(transform.position, transform.position + point, ref velocity, dampening);
    }
}
