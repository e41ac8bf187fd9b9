/*
 * Turns its object 50 degrees about its local x axis on every physics step, whatever the car's
 * speed.
 */
using UnityEngine;

public class rotateTire : MonoBehaviour {
	void FixedUpdate () {
		transform.Rotate(Vector3.right*50);
	}
}
