/*
 * Plays the game through the example's Level. The constructor wipes the saved bests, closes any
 * ad, empties the scene with Application.LoadLevel and builds level 0 again, so each test starts
 * from the same scene. The helpers set one frame's input and run that frame, after which Level.Run
 * clears the input. Tests then run counted frames, 50 to a second, and check positions, texts and
 * saved values.
 */
using ChartboostSDK;
using UnityEngine;
using Xunit;

/*
 * the game's jobs, played through the example's level 0 and frame loop; one class, so they run one at a time
 */
public class GameTests {
	private playerCtrl p;

	/// <summary>
	/// Build clears the loading flag that LoadLevel set, so the first Run doesn't build the level a
	/// second time.
	/// </summary>
	public GameTests () {
		PlayerPrefs.DeleteAll ();
		Chartboost.closeImpression ();
		Application.LoadLevel (0);
		p = Level.Build ();
	}

	void Key (KeyCode key) {
		Input.keyDown = key;
		Level.Run (1);
	}

	void Touch (params float[] xs) {
		Input.touches = System.Array.ConvertAll (xs, x => new Touch { phase = TouchPhase.Began, position = new Vector2 (x, 300) });
		Level.Run (1);
	}

	void Click (float x, float y) {
		Input.mouseButtonDown = true;
		Input.mousePosition = new Vector3 (x, y, 0);
		Level.Run (1);
	}

	void AssertLane (float lane) {
		Assert.InRange (p.transform.position.x, lane - 0.5f, lane + 0.5f);
	}

	[Fact]
	public void TitleShowsTheSavedBests () {
		PlayerPrefs.SetInt ("Speed", 130);
		PlayerPrefs.SetInt ("High", 4);
		Level.Run (1);
		Assert.Equal ("130", p.KPH.text);
		Assert.Equal ("4", p.coinDisp.text);
		AssertLane (-155);
	}

	[Fact]
	public void ArrowKeysStartTheRunAndGlideOneLaneUpToTheEdges () {
		// One frame before any input, so every behaviour has had Start.
		Level.Run (1);
		Key (KeyCode.LeftArrow);
		Assert.False (p.Title || p.CTS || p.Info);
		Assert.True (p.Car1.collider.enabled && p.Car10.collider.enabled && p.coin.collider.enabled);
		Assert.Equal ("0", p.coinDisp.text);
		Level.Run (1);
		Assert.InRange (p.transform.position.x, -165, -155.1f);
		// The glide takes many frames. From -155, one press left reaches -166; after two more
		// presses the car stops at -177, the leftmost lane, just as five rights stop it at -133.
		Level.Run (60);
		AssertLane (-166);
		Key (KeyCode.LeftArrow);
		Key (KeyCode.LeftArrow);
		Level.Run (60);
		AssertLane (-177);
		for (int i = 0; i < 5; i++)
			Key (KeyCode.RightArrow);
		Level.Run (80);
		AssertLane (-133);
	}

	[Fact]
	public void TouchesSteerByTheHalfOfTheScreenAndTheSecondFingerDecides () {
		Level.Run (1);
		// The fingers are at x 700 and 100 on the 800-wide screen, so the right half comes first
		// and the left half second, and the car goes left.
		Touch (700, 100);
		Level.Run (60);
		AssertLane (-166);
		Touch (700);
		Level.Run (60);
		AssertLane (-155);
	}

	[Fact]
	public void SpeedometerShowsTheSpeedAndTheRearWheelPushes () {
		PlayerPrefs.SetInt ("Speed", 150);
		Level.Run (1);
		Key (KeyCode.RightArrow);
		Level.Run (1);
		Assert.Equal ("100", p.KPH.text);
		WheelCollider rear = p.transform.FindChild ("Rear").GetComponent<WheelCollider> ();
		float torque = rear.motorTorque;
		Level.Run (1);
		Assert.True (rear.motorTorque > torque);
	}

	[Fact]
	public void DrivingThroughTheCoinCountsItAndItGoesAhead () {
		Level.Run (1);
		Key (KeyCode.LeftArrow);
		Level.Run (50);
		Assert.Equal ("1", p.coinDisp.text);
		Vector3 coin = p.coin.transform.position;
		Assert.InRange (coin.z - p.transform.position.z, 290, 300);
		Assert.InRange (coin.x, -177, -133);
	}

	[Fact]
	public void PassedCarComesBackAheadInItsLane () {
		// Car1 starts in lane -155 at z 160. After 1.8 s it is expected 590 to 600 ahead of the
		// player, in the same lane.
		Level.Run (90);
		Vector3 car = p.Car1.transform.position;
		Assert.Equal (-155, car.x);
		Assert.InRange (car.z - p.transform.position.z, 590, 600);
	}

	[Fact]
	public void CarsCannotBeHitBeforeTheRunStarts () {
		Level.Run (90);
		Assert.True (p.KPH);
	}

	[Fact]
	public void RoadPieceLeftBehindJumpsAheadOfTheOther () {
		// After 252 frames Road1 is expected to have left z 0 for 1000, while Road2 stays at 500.
		Level.Run (252);
		Assert.Equal (1000, p.Road1.transform.position.z);
		Assert.Equal (500, p.Road2.transform.position.z);
	}

	[Fact]
	public void CameraKeepsBehindTheCar () {
		Level.Run (1);
		Key (KeyCode.RightArrow);
		Level.Run (10);
		Vector3 car = p.transform.position;
		Assert.Equal (new Vector3 (car.x, 3, car.z - 8), p.Cam.transform.position);
	}

	[Fact]
	public void CrashThrowsTheDriverAndSavesOnlyABeatenBest () {
		PlayerPrefs.SetInt ("Speed", 50);
		PlayerPrefs.SetInt ("High", 5);
		Level.Run (1);
		Key (KeyCode.LeftArrow);
		Level.Run (140);
		Assert.True (p.Armature.activeSelf);
		Assert.Null (p.Driver.transform.parent);
		Assert.False (p.stopMe.enabled);
		Assert.Equal (p.Armature.transform.FindChild ("Hips").position.z - 12, p.Cam.transform.position.z);
		Assert.False (p.KPH);
		Assert.True (p.audio.mute);
		// The run's 100 beats the saved 50 and is stored. The coins don't beat 5, so High stays at
		// 5.
		Assert.Equal (100, PlayerPrefs.GetInt ("Speed", 0));
		Assert.Equal (5, PlayerPrefs.GetInt ("High", 0));
	}

	[Fact]
	public void GameOverShowsTheAdThenTheSignThatRestarts () {
		Level.Run (1);
		Key (KeyCode.LeftArrow);
		Level.Run (140);
		Level.Run (390);
		Assert.False (Chartboost.isImpressionVisible ());
		Level.Run (20);
		Assert.True (Chartboost.isImpressionVisible ());
		Assert.False (p.exitButton.enabled);
		Level.Run (200);
		Assert.True (p.exitButton.enabled);
		Click (400, 300);
		Chartboost.closeImpression ();
		// A click at (10, 10) misses the sign, so the level isn't rebuilt.
		Click (10, 10);
		Assert.Same (p, Level.player);
		Click (400, 300);
		Level.Run (1);
		Assert.Equal ("100", Level.player.KPH.text);
		Assert.Equal ("1", Level.player.coinDisp.text);
	}
}
