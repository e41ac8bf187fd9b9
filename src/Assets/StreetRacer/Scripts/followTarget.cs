using UnityEngine;

/*
 * keeps the camera behind its target along the road
 */
public class followTarget : MonoBehaviour {
	
	public GameObject target;
	public float fDist;
	
	// takes the target's lane, keeps its own height, fDist behind
	void LateUpdate () {
		// This runs in LateUpdate, so it follows the target where this frame's moves left it.
		transform.position = new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z - fDist);
	}
}
