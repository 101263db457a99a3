/*
 * Calls GetSeduced on any entering object whose name is exactly enemy-human.
 */
using UnityEngine;

public class SeductionSphere : MonoBehaviour {

    void OnTriggerEnter(Collider other)
    {
        if("enemy-human".Equals(other.name))
        {
            other.gameObject.GetComponent<Enemy>().GetSeduced();
        }
    }
}
