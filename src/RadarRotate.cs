/*
 * Spins this object steadily around its own up axis.
 */
using UnityEngine;

public class RadarRotate : MonoBehaviour {

	void Start () {
	
	}
	
    void Update() {
        // Scaling by deltaTime keeps the spin speed independent of frame rate.
        transform.RotateAround(transform.up, Time.deltaTime * 2.5f);
    }
}
