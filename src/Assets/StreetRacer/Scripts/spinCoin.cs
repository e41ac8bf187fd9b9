using UnityEngine;

public class spinCoin : MonoBehaviour {
	
	public GameObject player;
	
	private float dist;
	private float Lane1;
	private float Lane4;
	
	private int far;
	
	// Use this for initialization
	void Start () {
		dist = 300;
		Lane1 = -177;
		Lane4 = -133;
		
		far = 15;
	}
	
	// spins the coin and moves it ahead of the player once the player has passed it
	void FixedUpdate () {
		transform.Rotate(new Vector3(0,0,10));
		
		// Once the player is 15 units past the coin, it is moved 300 ahead at a random x from -177
		// to -133.
		if (player.transform.position.z > transform.position.z + far) {
			
			transform.position = new Vector3(Random.Range(Lane1,Lane4),transform.position.y,player.transform.position.z + dist);
		
		}
	}
}
