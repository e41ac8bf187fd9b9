/*
 * Spins its object 10 degrees about its local z axis on every physics step.
 */
using UnityEngine;

public class rotateCoin : MonoBehaviour {
	void FixedUpdate () {
		transform.Rotate(new Vector3(0,0,10));
	}
}
