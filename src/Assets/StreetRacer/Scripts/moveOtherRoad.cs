using UnityEngine;

/*
 * the two road pieces leapfrog: a piece the player has left behind goes onto the far end of the other
 */
public class moveOtherRoad : MonoBehaviour {
	
	public GameObject player;
	
	private float length;
	
	// Use this for initialization
	void Start () {
		length = 500;
	}
	
	// jumps two lengths ahead once the player is a length past this piece
	void FixedUpdate () {
		// Road2 is at z 500, so Road1 at 0 jumps to 1000 once the player passes z 500 and lands
		// just past Road2's far end.
		if (player.transform.position.z > transform.position.z + length) {
			
			transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.z + 2 * length);
		
		}
	}
}
