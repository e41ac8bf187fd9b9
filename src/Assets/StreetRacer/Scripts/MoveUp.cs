using UnityEngine;

/*
 * moves a car to dodge up the road ahead of the player once the player has passed it
 */
public class MoveUp : MonoBehaviour {
	
	public GameObject player;
	
	private float dist;
	
	private int far;
	
	// Use this for initialization
	void Start () {
		dist = 600;
		
		far = 15;
	}
	
	// keeps the car's lane and height so the traffic never runs out
	void FixedUpdate () {
		// With far 15 and dist 600, Car1 at z 160 moves to the player's z plus 600 once the player
		// passes z 175.
		if (player.transform.position.z > transform.position.z + far) {
			
			transform.position = new Vector3 (transform.position.x, transform.position.y, player.transform.position.z + dist);
		
		}
	}
}
