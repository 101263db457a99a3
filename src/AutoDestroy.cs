/*
 * Destroys its game object once the configured number of seconds has passed since Start.
 */
using UnityEngine;
using System.Collections;

public class AutoDestroy : MonoBehaviour {

    public float seconds = 4f;

    private void Start()
    {
        StartCoroutine(DoAutoDestroy());
    }

    IEnumerator DoAutoDestroy()
    {
        yield return new WaitForSeconds(seconds);
        Destroy(gameObject);
    }
}
