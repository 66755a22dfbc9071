// The example: it does the engine's part for the game's scripts. It builds the three levels that src/ loads and
// looks up (shared/jobs.md lists them) on the engine stand-in, starts at "Main Menu" and runs frames on the
// commands typed on standard input, one a line. Art and sound are blank placeholders.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	public static void Main() {
		Start();
		string line;
		// Reads one command a line until standard input ends, when ReadLine returns null. A number
		// that float.Parse rejects throws FormatException, which is reported here so that the next
		// line still runs.
		while ((line = Console.ReadLine()) != null) {
			try {
				Command(line);
			} catch (FormatException) {
				Console.WriteLine("Not a number in: " + line);
			}
		}
	}

	/// <summary>Registers the levels and loads "Main Menu", forgetting any earlier start.</summary>
	public static void Start() {
		// Reset comes first, so a second Start begins with no objects, levels or saved values. The
		// order of the AddLevel calls gives the indices 0, 1 and 2 that a load by number uses.
		Engine.Reset();
		Engine.AddLevel("Main Menu", MainMenu);
		Engine.AddLevel("MainMenu3D", Selection);
		Engine.AddLevel("Gameplay", Gameplay);
		// LoadLevel only records the level. The Frame after it builds "Main Menu" at its end, so
		// the menu exists before the first command is read.
		Application.LoadLevel("Main Menu");
		Engine.Frame();
	}

	public static void Command(string line) {
		// Splits at the first space only, so the rest may be an object name with spaces, as in
		// "click Not Now". A blank line trims to "" and reaches the empty case.
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1] : "";
		GameObject target;
		switch (words[0]) {
			case "click":
				// A click is two frames, a press and then a release, at the point where the HUD
				// camera sees the object. A name that no active object has only prints a message.
				if ((target = Find(rest)) != null) {
					Press(ScreenPoint(target));
					Release();
				}
				return;
			case "down":
				if ((target = Find(rest)) != null) Press(ScreenPoint(target));
				return;
			case "up":
				Release();
				return;
			case "tap":
				string[] xy = rest.Split(' ');
				// tap takes two pixel coordinates, as in "tap 480 320". Any other count of words
				// breaks out to the unknown-command message.
				if (xy.Length != 2) break;
				Press(new Vector3(Number(xy[0]), Number(xy[1]), 0));
				Release();
				return;
			case "tilt":
				// Only x is set, and it stays until the next tilt command or a Start.
				Input.acceleration = new Vector3(Number(rest), 0, 0);
				return;
			case "run":
				// Seconds become frames of 1/50 s. "run 1.5" gives 75 frames, while "run 0.01"
				// gives 0.5, which Math.Round takes to the even 0, so no frame runs. A negative
				// time runs none.
				for (int frames = (int)Math.Round(Number(rest) * 50); frames > 0; frames--) Engine.Frame();
				return;
			case "hit":
			case "pass":
				Contact(words[0] == "hit", rest);
				return;
			case "send":
				// The last word is the message and everything before it is the object name. So
				// "send Rate us X" sends X, with no arguments, to "Rate us". Without a space the
				// command is unknown.
				int cut = rest.LastIndexOf(' ');
				if (cut < 0) break;
				if ((target = Find(rest.Substring(0, cut))) != null) target.SendMessage(rest.Substring(cut + 1));
				return;
			case "show":
				Show();
				return;
			case "":
				return;
		}
		Console.WriteLine("Unknown command: " + line);
	}

	/// <summary>
	/// The invariant culture makes '.' the decimal point whatever the machine's locale.
	/// </summary>
	static float Number(string text) {
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// GameObject.Find returns the first active object of that name in creation order, so a hidden
	/// object cannot be named in a command.
	/// </summary>
	static GameObject Find(string name) {
		GameObject g = GameObject.Find(name);
		if (g == null) Console.WriteLine("No active object named '" + name + "'");
		return g;
	}

	/// <summary>
	/// Uses the first active object tagged HUDCamera. View gives that tag only to the cameras it
	/// builds with hud true.
	/// </summary>
	static Vector3 ScreenPoint(GameObject button) {
		return GameObject.FindGameObjectWithTag("HUDCamera").GetComponent<Camera>().WorldToScreenPoint(button.transform.position);
	}

	static void Press(Vector3 point) {
		Input.mousePosition = point;
		// mouseHeld is set before the frame so that the frame's Input.Step reports the press.
		// GetMouseButtonDown is true in that one frame only.
		Input.mouseHeld = true;
		Touch(TouchPhase.Began);
	}

	static void Release() {
		// The release frame is the one in which GetMouseButtonUp, and so GUI.Button, can be true.
		Input.mouseHeld = false;
		Touch(TouchPhase.Ended);
	}

	/// <summary>One frame with the mouse as it is and a touch at its point, as a touch screen reports a press too.</summary>
	static void Touch(TouchPhase phase) {
		Input.touches = new[] { new Touch { position = new Vector2(Input.mousePosition.x, Input.mousePosition.y), phase = phase } };
		Engine.Frame();
		// Cleared after the frame, so each touch is seen in exactly one frame.
		Input.touches = new Touch[0];
	}

	/// <summary>The horse runs into the object (a collision) or through its trigger; both are told.</summary>
	static void Contact(bool collide, string name) {
		GameObject horse = Find("Horse_Prefab"), other = Find(name);
		if (horse == null || other == null) return;
		string message = collide ? "OnCollisionEnter" : "OnTriggerEnter";
		// A collision hands each side a Collision naming the other object; a trigger hands each
		// side the other's first Collider. The gameplay horse gets its CharacterController before
		// its BoxCollider, so the CharacterController is the collider it passes.
		Engine.Send(horse, message, collide ? new Collision { gameObject = other } : (object)other.GetComponent<Collider>());
		Engine.Send(other, message, collide ? new Collision { gameObject = horse } : (object)horse.GetComponent<Collider>());
	}

	static void Show() {
		Console.WriteLine("Level: " + Application.loadedLevelName);
		// Lists the active objects in creation order, with the text of any TextMesh. Saved values
		// come out sorted by key, because PlayerPrefs.saved is a SortedDictionary.
		foreach (GameObject g in Engine.objects.Where(g => g.activeInHierarchy)) {
			TextMesh text = g.GetComponent<TextMesh>();
			Console.WriteLine("  " + g.name + (text != null ? ": " + text.text : ""));
		}
		Console.WriteLine("Saved: " + string.Join(", ", PlayerPrefs.saved.Select(p => p.Key + "=" + p.Value)));
	}

	//______________THE LEVELS

	static void MainMenu() {
		View("Main Camera", true, 0, 0, -10);
		GameObject play = Button("Play", null, 0, -2);
		// While a level builds, AddComponent holds Awake back until the build ends. Fields set
		// after AddComponent, like this one, are therefore in place when Awake runs.
		play.AddComponent<HomeButton>().HomeButtonObject = play;
		GameObject dialog = Obj("Rate us", null, 0, 2);
		RateUsButtons rateUs = dialog.AddComponent<RateUsButtons>();
		rateUs.RateUsObj = dialog;
		// Positions are local. Rate at -2, 0, -1 under the dialog at 0, 2 sits at -2, 2, -1 in the
		// world, one unit nearer the camera than objects at z 0, so a ray that crosses both hits
		// Rate first.
		rateUs.RateUsButton = Button("Rate", dialog, -2, 0, -1);
		rateUs.NotNowButton = Button("Not Now", dialog, 2, 0, -1);
	}

	static void Selection() {
		// Only this camera is tagged, so clicks in this level go through it and not through Main
		// Camera.
		View("HudCamera", true, 0, 0, -10);
		View("Main Camera", false, 254.9469f, 10.68622f, -15.54512f);
		new GameObject("AdMob").AddComponent<AdMob>();
		Sound("MM");
		Sound("btnClick");
		Obj("loading", null, 0, 0, -2).AddComponent<SpriteRenderer>().enabled = false;
		GameObject horse1 = Horse("Horse_Prefab1", 254.9469f, -17);
		GameObject horse2 = Horse("Horse_Prefab2", 254.9469f, -24);
		Horse("Horse_Prefab3", 254.9469f, -31);
		Horse("Horse_Prefab4", 254.9469f, -38);
		horse2.AddComponent<GenericCollider>();
		horse2.AddComponent<PlanarID>().planarid = 2;

		SelectionClickListeners selection = horse1.AddComponent<SelectionClickListeners>();
		GameObject buttons = selection.buttons = Obj("Buttons", null, 0, 0);
		selection.LeftButton = Button("Left", buttons, -6, 0);
		selection.RightButton = Button("Right", buttons, 6, 0);
		selection.BackButton = Button("Back", buttons, -6, -4);
		selection.NextButton = Button("Next", buttons, 6, -4);
		selection.UnlockAllButton = Button("UnlockAll", buttons, -6, 4);
		selection.RestoreButton = Button("Restore", buttons, 6, 4);
		selection.TouchArea = Button("TouchArea", null, 0, 0);
		// Raycast sizes a box by localScale, so the touch area covers 6 by 4 units around the
		// centre. This keeps it clear of the buttons at x 6 and -6.
		selection.TouchArea.transform.localScale = new Vector3(6, 4, 1);
		selection.AjaxName = Text("Ajax", null, 0, 3, "Ajax").gameObject;
		// The four names share one spot, and only Ajax starts visible.
		selection.BlackwindName = Hidden(Text("Blackwind", null, 0, 3, "Blackwind").gameObject);
		selection.CrispName = Hidden(Text("Crisp", null, 0, 3, "Crisp").gameObject);
		selection.SwiftName = Hidden(Text("Swift", null, 0, 3, "Swift").gameObject);
		selection.Locked_banner = Text("Locked", null, 0, -3, "Locked").gameObject;
		selection.UserCash = Text("Cash", null, 4, 4.5f);

		// The buy screen is hidden only after its children are made. Its three boxes are hidden
		// one by one as well, so they stay hidden when the screen is shown, until each is
		// activated itself.
		GameObject buyScreen = selection.BuyScreen = Obj("BuyScreen", null, 0, 0, -1);
		LockDialogClickListener buy = buyScreen.AddComponent<LockDialogClickListener>();
		buy.BuyButton = Button("Buy", buyScreen, -2, -1);
		buy.NotNowButton = Button("Not Now", buyScreen, 2, -1);
		buy.locked_banner = selection.Locked_banner;
		buy.ButtonsObj = buttons;
		buy.BlackwindDialog = selection.Horse2BuyBox = Hidden(Text("Blackwind box", buyScreen, 0, 1, "Blackwind 5000").gameObject);
		buy.crispDialog = selection.Horse3BuyBox = Hidden(Text("Crisp box", buyScreen, 0, 1, "Crisp 7000").gameObject);
		buy.SwiftDialog = selection.Horse4BuyBox = Hidden(Text("Swift box", buyScreen, 0, 1, "Swift 10000").gameObject);
		Hidden(buyScreen);
	}

	static void Gameplay() {
		View("HUD Camera", true, 0, 0, -10);
		Obj("Camera", null, 277.2f, 5, -10).AddComponent<Camera>();
		Sound("GPSound");
		Sound("trotting");
		new GameObject("Skidmarks");
		// The box spans 200 by 2000 units, and its top at y 0 is the horse's ground. Layer 9 means
		// a raycast finds it only when bit 9 (512) is set in the mask.
		GameObject terrain = Obj("Terrain", null, 277.2f, -0.5f, 500);
		terrain.tag = "Terrain";
		terrain.layer = 9;
		terrain.transform.localScale = new Vector3(200, 1, 2000);
		terrain.AddComponent<BoxCollider>();

		GameObject horse = Horse("Horse_Prefab", 277.2f, 0);
		horse.AddComponent<CharacterController>();
		horse.AddComponent<BoxCollider>();
		horse.AddComponent<CharacterMotor>();
		Animation clips = horse.AddComponent<Animation>();
		Clip(clips, "horse_galloping", WrapMode.Loop);
		// The jump clip lasts 1 s and plays once. Its event fires in the frame where the clip time
		// passes 0.9 s, about the 45th frame at normal speed, and calls that method through
		// SendMessage.
		Clip(clips, "horse_jump", WrapMode.Once).AddEvent(new AnimationEvent { functionName = "OnJumpApprochingEnd", time = 0.9f });
		Clip(clips, "horse_Idle", WrapMode.Loop);
		Clip(clips, "horse_death", WrapMode.Once);

		PlayerClickListener player = horse.AddComponent<PlayerClickListener>();
		player.speed = 20;
		player.StartingPoint = Obj("Start", null, 277.2f, 0, 0);
		player.scoreText = Text("Score", null, -6, 4.5f, "0");
		player.time_gameplay = Text("Time", null, 6, 4.5f, "00:00");
		player.ScorePopup_text = Text("Popup", null, 0, 2);
		Hidden(player.ScorePopup_text.gameObject);
		GameObject buttons = player.Buttons = Obj("Buttons", null, 0, 0);
		player.JumpButton = Button("Jump", buttons, 6, -4);
		player.speedUpButton = Button("Speed", buttons, -6, -4);
		player.PauseButton = Button("Pause", buttons, 6, 3);
		GameObject health = player.healthBarObj = Obj("Health", null, -3, 4.5f);
		Obj("Health green", health, 0, 0).AddComponent<Animation>();
		health.AddComponent<HealthBarScript>().GreenbarObj_Length = 3;
		player.SpeedUpPopup = Hidden(Obj("Speed up", null, 0, 3));
		player.SpeedUpPopup.AddComponent<Animation>();
		player.PauseObject = Hidden(Obj("Pause panel", null, 0, 0, -1));

		GameObject gameOver = player.GameOverObj = Obj("GameOver", null, 0, 0, -1);
		GameOverButtons overButtons = gameOver.AddComponent<GameOverButtons>();
		overButtons.GameoverObj = gameOver;
		overButtons.GameplayButtons = buttons;
		overButtons.MainMenuButton = Button("Main Menu", gameOver, -2, -2);
		overButtons.ResumeButton = Button("Restart", gameOver, 2, -2);
		overButtons.scoreText = Text("Final score", gameOver, 0, 2);
		player.Usercash_text = Text("Cash", gameOver, 0, 1);
		player.distance_TextMesh = Text("Distance", gameOver, 0, 0);
		player.GameplayTime_text = Text("Play time", gameOver, 0, -1);
		Hidden(gameOver);

		new GameObject("GameMenu").AddComponent<GameMenu>();
		for (int i = 1; i <= 2; i++) {
			// Two hurdles, at z 60 and z 120. A unit box centred at y 0.5 stands from the ground
			// up to y 1.
			GameObject hurdle = Obj("Hurdle" + i, null, 277.2f, 0.5f, 60 * i);
			hurdle.tag = "Hurdle";
			hurdle.AddComponent<BoxCollider>();
			hurdle.AddComponent<HurdleLogic>();
		}
		GameObject opponent = new GameObject("Opponent");
		opponent.tag = "Opponent";
		AnimalMovement movement = opponent.AddComponent<AnimalMovement>();
		movement.LocalPosition = new Vector3(278, 3, 40);
		movement.Speed = 5;
		opponent.AddComponent<GravityScript>();
	}

	//______________LEVEL PARTS

	static GameObject Obj(string name, GameObject parent, float x, float y, float z = 0) {
		// Sets localPosition after parenting, so x, y and z are relative to the parent, or are
		// world coordinates when there is no parent.
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent.transform);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static GameObject Hidden(GameObject g) {
		// Returns its argument, so that a hide can wrap a creation.
		g.SetActive(false);
		return g;
	}

	/// <summary>A HUD button: a box collider where the HUD camera's rays reach it, and a sprite for each state.</summary>
	static GameObject Button(string name, GameObject parent, float x, float y, float z = 0) {
		GameObject g = Obj(name, parent, x, y, z);
		g.tag = "Button";
		// A scale of 1.5 makes the raycast box 1.5 units square. Only texture1 goes on the
		// renderer; texture2 is held only by DialogButton.
		g.transform.localScale = new Vector3(1.5f, 1.5f, 1);
		g.AddComponent<BoxCollider>();
		DialogButton button = g.AddComponent<DialogButton>();
		button.hasTexture = true;
		button.texture1 = g.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
		button.texture2 = new Sprite { name = name + " pressed" };
		return g;
	}

	static TextMesh Text(string name, GameObject parent, float x, float y, string text = "") {
		GameObject g = Obj(name, parent, x, y);
		g.AddComponent<MeshRenderer>();
		TextMesh mesh = g.AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	static void Sound(string name) {
		// playOnAwake is left false, so nothing plays the source until a script does.
		new GameObject(name).AddComponent<AudioSource>().clip = new AudioClip { name = name };
	}

	static void View(string name, bool hud, float x, float y, float z) {
		// Every camera gets an AudioScript with blank clips. hud adds the tag that ScreenPoint
		// looks for.
		GameObject g = Obj(name, null, x, y, z);
		g.AddComponent<Camera>();
		if (hud) g.tag = "HUDCamera";
		AudioScript audio = g.AddComponent<AudioScript>();
		audio.bgMusic = new AudioClip { name = "music" };
		audio.buttonClick = new AudioClip { name = "click" };
		audio.runClip = new AudioClip { name = "run" };
		audio.crashClip = new AudioClip { name = "crash" };
		audio.snorClip = new AudioClip { name = "snore" };
	}

	/// <summary>A horse on the ground at x, z, with a child that has a renderer.</summary>
	static GameObject Horse(string name, float x, float z) {
		GameObject horse = Obj(name, null, x, 0, z);
		Obj(name + " body", horse, 0, 0).AddComponent<MeshRenderer>();
		return horse;
	}

	static AnimationClip Clip(Animation animation, string name, WrapMode wrapMode) {
		AnimationClip clip = new AnimationClip { name = name, length = 1, wrapMode = wrapMode };
		animation.AddClip(clip, name);
		return clip;
	}
}
