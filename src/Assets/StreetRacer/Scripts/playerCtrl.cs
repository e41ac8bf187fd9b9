using UnityEngine;
using EasyRoads3D;
/*
 * provides for control of the player character ie the car
 *
 */
public class playerCtrl : MonoBehaviour {
	// wheelcollider for control of steering and drive torque on front
	// wheelcollider for drive torque
	private WheelCollider Front;
	private WheelCollider Rear;

	// the lanes the car could be in
	public Transform Lane0;
	public Transform Lane1;
	public Transform Lane2;
	public Transform Lane3;
	public Transform Lane4;

	// should the car move left or right
	private bool MovingLeft;
	private bool MovingRight;

	// the x values the car could use
	private float L0;
	private float L1;
	private float L2;
	private float L3;
	private float L4;

	// the current x value 
	private float currLane;

	// did the player crash?
	private bool crashed;
	// did the player start moving?
	private bool started;

	// the cars in the game that can be avoided
	public GameObject Car1; 
	public GameObject Car2;
	public GameObject Car3;
	public GameObject Car4;
	public GameObject Car5;
	public GameObject Car6;
	public GameObject Car7;
	public GameObject Car8;
	public GameObject Car9;
	public GameObject Car10;
	// the title object to remove when game starts
	public GameObject Title;
	// the car to stop object to remove when game starts
	public GameObject CTS;
	// the driver head and body to enable when the player crashes
	public GameObject Armature;
	public GameObject Driver;
	public GameObject Cam;
	// these are roads, when player crashes they must set the target to follow for tha camera to be back
	public moveOtherRoad Road1;
	public moveOtherRoad Road2;

	// rigidbody attach to the car objects that cause collisions
	public Rigidbody R1;
	public Rigidbody R2; 
	public Rigidbody R3; 
	public Rigidbody R4; 
	public Rigidbody R5; 
	public Rigidbody R6; 
	public Rigidbody R7; 
	public Rigidbody R8; 
	public Rigidbody R9; 
	public Rigidbody R10;
	public Rigidbody R11; 
	// disable this to stop rotation of the wheels
	public rotateTire stopMe;
	// the current speed
	private float Speedz;
	// the speed as text to place
	public TextMesh KPH;
	// instructions object to remove when game starts
	public GameObject Info;
	// the game over text, used so player can restart game
	public SpriteRenderer exitButton;
	// the collection of coins the player has
	private int Coins;
	public TextMesh coinDisp;
	// which top score objects do I need?
	private int topSpeed;
	private int topCoins;
	// the coin object
	public GameObject coin;
	// sounds to play when the car hits a coin or something right after a crash
	public AudioClip gotCoin;
	public AudioClip hitSoft;
	// showed the ad
	private bool showedAd;
	// ad timer
	float adTimer = 12;

	/*
	 * initial variable setting
	 */
	void Start ()
	{
		Armature.SetActive (false);
		L0 = Lane0.transform.position.x;
		L1 = Lane1.transform.position.x;
		L2 = Lane2.transform.position.x;
		L3 = Lane3.transform.position.x;
		L4 = Lane4.transform.position.x;
		
		// Needs child objects named exactly "Front" and "Rear".
		Front = transform.FindChild ("Front").GetComponent<WheelCollider> ();
		Rear = transform.FindChild ("Rear").GetComponent<WheelCollider> ();
		
		Front.motorTorque = 39.8f;
		rigidbody.velocity = Vector3.forward * 100;
		
		// Start in the middle lane. currLane must always hold one of the L values, or the
		// lane-equality checks never match.
		currLane = L2;
		
		topCoins = PlayerPrefs.GetInt ("High", 0);
		// The default of 100 matches the starting forward velocity set above.
		topSpeed = PlayerPrefs.GetInt ("Speed", 100);
		
		KPH.text = topSpeed + "";
		coinDisp.text = topCoins + "";
		Speedz = 100;
	}

	/*
	 * Speedz, get the player speed, set KP, increse the speed
	 */
	void Update ()
	{
		if (started && !crashed) {
			Speedz = rigidbody.velocity.z;
			KPH.text = (int)Speedz + "";
			// Adds 4 torque per second to the rear wheel until the car reaches 110.
			if (Speedz < 110) {
				Rear.motorTorque += 4 * Time.deltaTime;
			}
		}
		
		// check to see if user hits the GAME OVER to restart
		if (exitButton.enabled && !ChartboostSDK.Chartboost.isImpressionVisible ()) {
			// checking if the player hits the mouse to restart
			if (Input.GetMouseButtonDown (0)) {
				Ray ray = Cam.camera.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				// The result is ignored. On a miss, hit has no collider, which the next check
				// handles.
				Physics.Raycast (ray, out hit);
				// only care if we hit a collider and it is tagged respawn
				if (hit.collider && hit.collider.tag == "Respawn") {
					// once we know what we hit checking to see what it is
					Application.LoadLevel (0);
				}
			}
		}
		
		if (Input.touchCount == 1) {
			CheckFinger (0);
		}
		// With two touches only the second one is checked.
		if (Input.touchCount == 2) {
			CheckFinger (1);
		}

		// keyboard controls to test the game out
		if (Input.GetKeyDown (KeyCode.LeftArrow)) {
			MoveLeft ();
		}
		if (Input.GetKeyDown (KeyCode.RightArrow)) {
			MoveRight ();
		}
	}

	/*
	 * Used a Lerp command to move the car from its lanes rather than instant response
	 */
	void FixedUpdate ()
	{
		// Speed 100 gives pitch 1. Above 160 the divisor changes, so 200 gives 1.25, not 2.
		audio.pitch = Speedz / 100;
		if (Speedz > 160) {
			audio.pitch = Speedz / 160;
		}

		if (!crashed) {
			// Moves a fraction of 3 * deltaTime of the remaining gap each step, easing in rather
			// than snapping.
			transform.position = new Vector3 (Mathf.Lerp (transform.position.x, currLane, 3 * Time.deltaTime),
                                              transform.position.y,
                                              transform.position.z);
		}
		
		// make the car slow down
		if (crashed) {
			// Closes 10% of the gap toward -2 each fixed step.
			audio.pitch = Mathf.Lerp (audio.pitch, -2, 0.1f);
			// the sound is getting close to off, just disable it to stop the slowdown audio glitch
			if (audio.pitch > -1.5f && !audio.mute) {
				audio.mute = true;
			}
			
			// the ads section
			adTimer -= 1 * Time.deltaTime;
			// wait a while then launch a new ad
			if (adTimer <= 4 && !showedAd) {
				ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.Default);
				showedAd = true;
			}
			if (adTimer <= 0 && !exitButton.enabled) {
				// make the GAME OVER text visible
				exitButton.enabled = true;
				// enable the collider attached to the GAME OVER and it has a collider so player can restart
				exitButton.collider.enabled = true;
			}
		}
	}

	// when the car hits a coin
	void OnTriggerExit (Collider other)
	{
		// Counted when the car leaves the trigger, so once per pass.
		if (other.tag == "Coin") {
			AudioSource.PlayClipAtPoint (gotCoin, transform.position, 0.8f);
			Coins++;
			coinDisp.text = Coins + "";
		}
	}

	/*
	 * Car crash function, guess what happens when the car hits a car?
	 */
	void OnCollisionEnter (Collision col)
	{
		// The crash is handled once. Later car hits are ignored because crashed is set at the end.
		if (!crashed) {
			if (col.collider.tag == "Car") {
				AudioSource.PlayClipAtPoint (hitSoft, transform.position);
				// Uses the last speed read in Update for z, since the collision may already have
				// cut the current velocity.
				Vector3 myVel = new Vector3 (rigidbody.velocity.x, rigidbody.velocity.y, Speedz);
				
				// Truncated to int before comparing with and saving as the top speed.
				int mySpeed = (int)Speedz;
				if (mySpeed > topSpeed) {
					topSpeed = mySpeed;
					// save it
					PlayerPrefs.SetInt ("Speed", topSpeed);
				}
				
				if (Coins > topCoins) {
					topCoins = Coins;
					
					// save it
					PlayerPrefs.SetInt ("High", topCoins);
				}
				
				// The pieces carry on with the car's velocity from before the impact.
				R1.velocity = myVel;
				R2.velocity = myVel;
				R3.velocity = myVel;
				R4.velocity = myVel;
				R5.velocity = myVel;
				R6.velocity = myVel;
				R7.velocity = myVel;
				R8.velocity = myVel;
				R9.velocity = myVel;
				R10.velocity = myVel;
				R11.velocity = myVel;
				
				stopMe.enabled = false;
				
				// enabling the driver now that we don't need him in the car
				Driver.transform.parent = null;
				Armature.SetActive (true);
				// this makes it so objects in the game in which the car must dodge can move down and out of sight
				// the must be set to follow the player so camera stuff does not freak out
				// first is getting the player object
				GameObject ourPlayer = Armature.transform.FindChild ("Hips").gameObject;
				// second is setting the listeners in places where the right player must be set
				Road1.player = ourPlayer;
				Road2.player = ourPlayer;	
				// Unfreezes the car so it can tumble after the crash.
				rigidbody.constraints = RigidbodyConstraints.None;
				
				Car1.GetComponent<MoveUp> ().player = ourPlayer;
				Car2.GetComponent<MoveUp> ().player = ourPlayer;
				Car3.GetComponent<MoveUp> ().player = ourPlayer;
				Car4.GetComponent<MoveUp> ().player = ourPlayer;
				Car5.GetComponent<MoveUp> ().player = ourPlayer;
				Car6.GetComponent<MoveUp> ().player = ourPlayer;
				Car7.GetComponent<MoveUp> ().player = ourPlayer;
				Car8.GetComponent<MoveUp> ().player = ourPlayer;
				Car9.GetComponent<MoveUp> ().player = ourPlayer;
				Car10.GetComponent<MoveUp> ().player = ourPlayer;
				
				Cam.GetComponent<followTarget>().target = ourPlayer;
				Cam.GetComponent<followTarget>().fDist = 12;
				
				// we no longer need to see the speed 
				Destroy (KPH.gameObject);
				
				crashed = true;
			}
		}
	}

	/*
	 * the movement functions setting the currentLane variable so player
	 * cannot move off the road	
	 */
	void MoveLeft ()
	{
		// The first lane change starts the game. This block is duplicated in MoveRight, so keep
		// both in sync.
		if (!started) {
			Car1.collider.enabled = true;
			Car1.rigidbody.useGravity = true;
			Car2.collider.enabled = true;
			Car2.rigidbody.useGravity = true;
			Car3.collider.enabled = true;
			Car3.rigidbody.useGravity = true;
			Car4.collider.enabled = true;
			Car4.rigidbody.useGravity = true;
			Car5.collider.enabled = true;
			Car5.rigidbody.useGravity = true;
			Car6.collider.enabled = true;
			Car6.rigidbody.useGravity = true;
			Car7.collider.enabled = true;
			Car7.rigidbody.useGravity = true;
			Car8.collider.enabled = true;
			Car8.rigidbody.useGravity = true;
			Car9.collider.enabled = true;
			Car9.rigidbody.useGravity = true;
			Car10.collider.enabled = true;
			Car10.rigidbody.useGravity = true;

			coin.collider.enabled = true;

			coinDisp.text = "0";

			Destroy (CTS);
			Destroy (Title);
			Destroy (Info);

			started = true;
		}
		
		// Checks run in ascending order so each call moves exactly one lane: L1 becomes L0 before
		// the L2 check, which then no longer matches. Reordering would cascade the car several
		// lanes. Exact float equality works because currLane is only ever assigned one of L0–L4.
		if (currLane == L1) {
			currLane = L0;
		}
		if (currLane == L2)
			currLane = L1;
		if (currLane == L3)
			currLane = L2;
		if (currLane == L4)
			currLane = L3;
	}
	void MoveRight ()
	{
		if (!started) {
			Car1.collider.enabled = true;
			Car1.rigidbody.useGravity = true;
			Car2.collider.enabled = true;
			Car2.rigidbody.useGravity = true;
			Car3.collider.enabled = true;
			Car3.rigidbody.useGravity = true;
			Car4.collider.enabled = true;
			Car4.rigidbody.useGravity = true;
			Car5.collider.enabled = true;
			Car5.rigidbody.useGravity = true;
			Car6.collider.enabled = true;
			Car6.rigidbody.useGravity = true;
			Car7.collider.enabled = true;
			Car7.rigidbody.useGravity = true;
			Car8.collider.enabled = true;
			Car8.rigidbody.useGravity = true;
			Car9.collider.enabled = true;
			Car9.rigidbody.useGravity = true;
			Car10.collider.enabled = true;
			Car10.rigidbody.useGravity = true;
			
			coin.collider.enabled = true;
			
			coinDisp.text = "0";
			
			Destroy (CTS);
			Destroy (Title);
			Destroy (Info);

			started = true;
		}

		// Descending order here for the same reason as MoveLeft: each step happens before the
		// lower lane is tested, so one call moves one lane.
		if (currLane == L3) {
			currLane = L4;
		}
		if (currLane == L2)
			currLane = L3;
		if (currLane == L1)
			currLane = L2;
		if (currLane == L0)
			currLane = L1;
	}

	/*
	 * if user does multitouch
	 */
	void CheckFinger (int finger)
	{
		if (Input.GetTouch (finger).phase == TouchPhase.Began) {
			// A touch exactly at mid-screen moves neither way.
			if (Input.GetTouch (finger).position.x < Screen.width * 0.5f) {
				// Left half
				MoveLeft ();
			}
			if (Input.GetTouch (finger).position.x > Screen.width * 0.5f) {
				// Right half
				MoveRight ();
			}
		}
	}
}
