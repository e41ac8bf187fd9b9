// Street Racer's start: does Unity's part, building level 0 and playing it from typed commands.
using System.Collections.Generic;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using static System.Console;

// Build sets up the scene without running any behaviour, and this first frame is the one that
// sends Start to them. The first status line therefore shows the state after every Start has run.
Level.Build ();
Level.Run (1);
WriteLine (Level.Status ());
string line;
// Reads commands until input ends, when ReadLine gives null.
while ((line = ReadLine ()) != null) {
	string[] words = line.Split (' ', System.StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0)
		continue;
	float[] n = new float[words.Length - 1];
	int frames = 1;
	// The case label is the command joined to its word count, but only when every argument parses
	// as a float. For example, "touch 700 100" gives "touch3" and "left" gives "left1", while
	// "click 10 y" gives "" and "left 2" gives "left2", which no case matches, so both fall to the
	// help text.
	switch (words.Skip (1).Select ((w, i) => float.TryParse (w, out n[i])).All (ok => ok) ? words[0] + words.Length : "") {
	case "left1": Input.keyDown = KeyCode.LeftArrow; break;
	case "right1": Input.keyDown = KeyCode.RightArrow; break;
	case "touch2": case "touch3": Input.touches = n.Select (x => new Touch { phase = TouchPhase.Began, position = new Vector2 (x, 300) }).ToArray (); break;
	case "click3": Input.mouseButtonDown = true; Input.mousePosition = new Vector3 (n[0], n[1], 0); break;
	case "close1": Chartboost.closeImpression (); break;
	// The cast drops any fraction, so "run 2.7" runs 2 frames, and zero or a negative count runs
	// none.
	case "run2": frames = (int)n[0]; break;
	// continue skips both the frame and the status line, so a wrong command changes nothing.
	default: WriteLine ("commands: left | right | touch X [X2] | click X Y | close | run N"); continue;
	}
	Level.Run (frames);
	WriteLine (Level.Status ());
}

/*
 * level 0's scene and Unity's frame loop
 */
public static class Level {
	public static playerCtrl player;
	/// <summary>
	/// Holds the GameObjects that have already had Start, so each one gets it once, on the first
	/// frame it is active.
	/// </summary>
	private static HashSet<GameObject> started = new HashSet<GameObject> ();

	/// <summary>
	/// The coordinates are world coordinates: the parent is set first, and the position setter then
	/// stores the offset from that parent.
	/// </summary>
	static GameObject Make (string name, float x, float y, float z, GameObject parent = null) {
		GameObject g = new GameObject (name);
		if (parent)
			g.transform.parent = parent.transform;
		g.transform.position = new Vector3 (x, y, z);
		return g;
	}

	static BoxCollider Box (GameObject g, float x, float y, float z, bool on) {
		BoxCollider b = g.AddComponent<BoxCollider> ();
		b.size = new Vector3 (x, y, z);
		b.enabled = on;
		return b;
	}

	// as the inspector does, by the field's name
	static void Set (string field, object value) {
		typeof (playerCtrl).GetField (field).SetValue (player, value);
	}

	public static playerCtrl Build () {
		Application.isLoadingLevel = false;
		GameObject car = Make ("Player", -155, 0, 0);
		car.AddComponent<Rigidbody> ();
		car.AddComponent<AudioSource> ();
		Box (car, 2, 2, 4, true);
		player = car.AddComponent<playerCtrl> ();
		Make ("Front", -155, 0, 1, car).AddComponent<WheelCollider> ();
		Make ("Rear", -155, 0, -1, car).AddComponent<WheelCollider> ();
		player.stopMe = Make ("Wheels", -155, 0, 0, car).AddComponent<rotateTire> ();
		player.Driver = Make ("Driver", -155, 1, 0, car);
		player.R11 = player.Driver.AddComponent<Rigidbody> ();
		player.Armature = Make ("Armature", -155, 1, 0, car);
		player.Armature.SetActive (false);
		Make ("Hips", -155, 1, 0, player.Armature);
		// Lanes are 11 apart: Lane0 to Lane4 stand at x -177, -166, -155, -144 and -133, and the
		// player starts in Lane2.
		for (int i = 0; i < 5; i++)
			Set ("Lane" + i, Make ("Lane" + i, -177 + 11 * i, 0, 0).transform);
		for (int i = 1; i <= 10; i++) {
			// Car i goes in lane 2i mod 5, 60 further on each time. Car1 is in lane 2 at z 160,
			// Car2 in lane 4 at z 220, and Car10 in lane 0 at z 700. Their boxes start disabled.
			GameObject other = Make ("Car" + i, -177 + 11 * (2 * i % 5), 0, 100 + 60 * i);
			other.tag = "Car";
			Box (other, 2, 2, 4, false);
			Set ("R" + i, other.AddComponent<Rigidbody> ());
			other.rigidbody.useGravity = false;
			other.AddComponent<MoveUp> ().player = car;
			Set ("Car" + i, other);
		}
		player.coin = Make ("Coin", -166, 0, 80);
		player.coin.tag = "Coin";
		Box (player.coin, 2, 2, 1, false).isTrigger = true;
		player.coin.AddComponent<spinCoin> ().player = car;
		player.Title = Make ("Title", 0, 0, 0);
		player.CTS = Make ("CarToStop", 0, 0, 0);
		player.Info = Make ("Info", 0, 0, 0);
		player.Cam = Make ("Camera", -155, 3, -8);
		player.Cam.AddComponent<Camera> ();
		followTarget follow = player.Cam.AddComponent<followTarget> ();
		follow.target = car;
		follow.fDist = 8;
		GameObject sign = Make ("GameOver", -155, 3, -3, player.Cam);
		sign.tag = "Respawn";
		player.exitButton = sign.AddComponent<SpriteRenderer> ();
		player.exitButton.enabled = false;
		Box (sign, 4, 2, 1, false);
		player.KPH = Make ("KPH", -157, 5, 2, player.Cam).AddComponent<TextMesh> ();
		player.coinDisp = Make ("Coins", -153, 5, 2, player.Cam).AddComponent<TextMesh> ();
		Make ("CoinIcon", -152, 5, 2, player.Cam).AddComponent<rotateCoin> ();
		player.Road1 = Make ("Road1", -155, 0, 0).AddComponent<moveOtherRoad> ();
		player.Road1.player = car;
		player.Road2 = Make ("Road2", -155, 0, 500).AddComponent<moveOtherRoad> ();
		player.Road2.player = car;
		player.gotCoin = new AudioClip { name = "gotCoin" };
		player.hitSoft = new AudioClip { name = "hitSoft" };
		return player;
	}

	/// <summary>
	/// Sends one message to each active GameObject that has a behaviour, after collecting them into
	/// an array so handlers can load a level or destroy objects mid-loop. Start goes only to
	/// objects not yet in started.
	/// </summary>
	static void Send (string message) {
		foreach (GameObject g in Object.FindObjectsOfType<MonoBehaviour> ().Select (b => b.gameObject).Distinct ().ToArray ())
			if (message != "Start" || started.Add (g))
				g.SendMessage (message);
	}

	// a frame as Unity runs it; its input is then cleared, and a level that was asked for is loaded
	public static void Run (int frames) {
		// Each frame has one fixed step of Time.deltaTime, 0.02, so 50 frames make one second of
		// play. The order is Start, FixedUpdate, physics, Update, then LateUpdate.
		for (int i = 0; i < frames; i++) {
			Send ("Start");
			Send ("FixedUpdate");
			Physics.Simulate (Time.deltaTime);
			Send ("Update");
			Send ("LateUpdate");
			Input.keyDown = KeyCode.None;
			Input.mouseButtonDown = false;
			Input.touches = new Touch[0];
			if (Application.isLoadingLevel)
				Build ();
		}
	}

	public static string Status () {
		// KPH is tested through Object's bool conversion, so once its GameObject is gone the
		// status shows "-" for the speed.
		return string.Format ("x={0:0.0} z={1:0.0} kph={2} coins={3}{4}", player.transform.position.x, player.transform.position.z,
			player.KPH ? player.KPH.text : "-", player.coinDisp.text, player.exitButton.enabled ? " GAME OVER" : "");
	}
}
