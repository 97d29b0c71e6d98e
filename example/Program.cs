// The host's part, what Unity and NGUI do around the scripts of src/: it builds the game's scene
// (placeholder content, no art) as Application.LoadLevel's loader, then reads the player's
// commands from standard input, one a line, and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Game
{
	/// <summary>
	/// Set by Build and read by Run for the status line, so they hold the scene of the last load.
	/// </summary>
	public static GameManager manager;
	public static GameObject player;
	/// <summary>
	/// Filled by Panel in build order; Run lists the active ones in that order.
	/// </summary>
	private static List<GameObject> panels;

	public static void Main()
	{
		// Run reads panels, player and manager, which only exist once Build has run through this
		// load.
		Start();
		string line;
		// Engine.quit is checked before each read, so a command that ends in Application.Quit
		// stops the loop after its own output is printed.
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine(Run(line));
		}
	}

	public static void Start()
	{
		// Engine.Load calls loader, so it must be set before LoadLevel; quit is reset so a second
		// Start runs again after a quit.
		Engine.loader = Build;
		Engine.quit = false;
		Application.LoadLevel(0);
	}

	/// <summary>
	/// Runs one command with at least one frame, and tells the active panels, where the player is
	/// and the score.
	/// </summary>
	public static string Run(string line)
	{
		// The count of 2 keeps everything after the first space as one name. An empty line gives
		// words[0] as "", which falls to the default case.
		string[] words = line.Trim().Split(' ', 2);
		string name = words.Length > 1 ? words[1] : "";
		string said = "";
		int frames = 1;
		// tap and back only set one-frame input that Engine.Frame reads and then clears, so they
		// take effect only through the frame loop below.
		switch (words[0])
		{
			case "click":
			case "press":
			case "release":
				said = Touch(words[0], name);
				break;
			case "tap":
				Input.touchCount = 1;
				break;
			case "back":
				Input.keyUp = KeyCode.Escape;
				break;
			case "wait":
				// "wait 0" or a negative count still runs one frame; a name that is not a number
				// makes int.Parse throw.
				frames = Math.Max(1, int.Parse(name));
				break;
			case "show":
				said = Show(name);
				break;
			default:
				// Returns before the frame loop, so an unknown command advances no frame.
				return "unknown command: " + line;
		}
		for (int i = 0; i < frames; i++)
		{
			Engine.Frame();
		}
		// Touch and Show end their messages with a newline, so the status always starts on a line
		// of its own.
		return said + "panels: " + string.Join(" ", panels.Where(panel => panel.activeInHierarchy).Select(panel => panel.name))
			+ " | player " + player.transform.position + " | score " + manager.scoreEndless;
	}

	/// <summary>
	/// What NGUI does on a touch: OnPress and OnClick go to the scripts of the active button of
	/// that name.
	/// </summary>
	private static string Touch(string command, string name)
	{
		// GameObject.Find matches only objects active in the hierarchy, so a button on an inactive
		// panel reports "no active" and receives nothing.
		GameObject button = GameObject.Find(name);
		if (button == null)
		{
			return "no active " + name + "\n";
		}
		// press sends only OnPress(true) and release sends only OnPress(false). click sends both
		// and then OnClick, in the order a full tap would.
		if (command != "release")
		{
			button.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		}
		if (command != "press")
		{
			button.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		}
		if (command == "click")
		{
			button.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		}
		return "";
	}

	/// <summary>
	/// The active object of that name, else an inactive one.
	/// </summary>
	public static GameObject Find(string name)
	{
		// The fallback searches every object in creation order, so with duplicate names such as
		// the many "Ground" tiles, an active match wins and otherwise the first one made.
		return GameObject.Find(name) ?? Engine.objects.Find(found => found.name == name);
	}

	private static string Show(string name)
	{
		GameObject shown = Find(name);
		if (shown == null)
		{
			return "no " + name + "\n";
		}
		string said = name + ": " + (shown.activeInHierarchy ? "active" : "inactive") + ", position " + shown.transform.position
			+ ", rotation " + shown.transform.localEulerAngles + ", scale " + shown.transform.localScale;
		// The implicit bool on Object is false for the null that GetComponent returns when there
		// is no such component.
		if (shown.GetComponent<UILabel>())
		{
			// Newlines are escaped so the whole report stays on one line.
			said += ", text \"" + shown.GetComponent<UILabel>().text.Replace("\n", "\\n") + "\"";
		}
		if (shown.GetComponent<SpriteRenderer>())
		{
			said += ", sprite " + shown.GetComponent<SpriteRenderer>().sprite.name;
		}
		if (shown.audio)
		{
			said += shown.audio.isPlaying ? ", playing" : ", silent";
		}
		return said + "\n";
	}

	public static void Build()
	{
		// Each load drops every object and calls Build again, so the list starts empty instead of
		// keeping panels from earlier scenes.
		panels = new List<GameObject>();
		// Engine.loading is true while Build runs, so Awake and OnEnable wait until it returns;
		// the fields set after each AddComponent are in place when scripts wake.
		GameObject brain = Make("GameManager");
		brain.tag = "GameManager";
		manager = brain.AddComponent<GameManager>();
		LevelCreator creator = brain.AddComponent<LevelCreator>();
		manager.CBBrain = brain.AddComponent<ChartBoostBrain>();
		manager.currentBoard = "endless_best";

		// Built inactive, so it gets no frame calls and its collider is left out of triggers and
		// raycasts until something activates it.
		player = Make("Player", null, 0, 1, false);
		player.tag = "Player";
		manager.player = player;
		PlayerBehavour behaviour = player.AddComponent<PlayerBehavour>();
		behaviour.moveAmount = 0.08f;
		behaviour.jumpAmount = 0.1f;
		behaviour.timeJumping = 15;
		behaviour.mainCam = Make("MainCamera", null, 0, 1).transform;
		behaviour.moverenderer = new Sprite { name = "PlayerMove" };
		behaviour.stoprenderer = new Sprite { name = "PlayerStop" };
		// Shares the Sprite object with stoprenderer, so Show reports "PlayerStop" until a script
		// swaps it.
		player.AddComponent<SpriteRenderer>().sprite = behaviour.stoprenderer;
		// Centred on y 1, the box spans y 0.55 to 1.45, just above a ground tile at y 0, which
		// spans -0.5 to 0.5.
		Box(player, 0.36f, 0.9f, 0, false);
		player.AddComponent<Rigidbody2D>();

		// Panel wires buttons to manager, so manager must be assigned before the first Panel call.
		manager.startPanel = Panel("startPanel", true, "StartGameButton", "EndLessButton", "Settings", "Facebook", "Twitter", "LeaderButton");
		GameObject label = Make("EndlessScoreLabel", manager.startPanel);
		label.AddComponent<UILabel>();
		label.AddComponent<EndlessScoreLabel>();
		manager.gameText = Panel("gameText", true);
		TextAnimationStart pulse = manager.gameText.AddComponent<TextAnimationStart>();
		pulse.scale1 = new Vector3(1.1f, 1.1f, 1);
		pulse.scale2 = new Vector3(1.2f, 1.2f, 1);
		pulse.scale3 = new Vector3(1, 1, 1);
		pulse.time = 0.2f;
		manager.levelSelectorPanel = Panel("levelSelectorPanel", false, "NextP", "LastP", "BackFWSel");
		// Slot n-1 holds BLevel_n, whose label text is n.
		manager.levelButtons = new GameObject[10];
		manager.levelLabels = new UILabel[10];
		for (int n = 1; n <= 10; n++)
		{
			manager.levelButtons[n - 1] = Make("BLevel_" + n, manager.levelSelectorPanel);
			manager.levelButtons[n - 1].AddComponent<LevelButtonClicked>().manager = manager;
			manager.levelLabels[n - 1] = manager.levelButtons[n - 1].AddComponent<UILabel>();
			manager.levelLabels[n - 1].text = "" + n;
		}
		manager.pausePanel = Panel("pausePanel", false, "PauseButton");
		manager.pauseMenuPanel = Panel("pauseMenuPanel", false, "BackMenuButton");
		manager.GUIPanel = Panel("GUIPanel", false);
		Make("LeftButton", manager.GUIPanel).AddComponent<GUIPlayerMsgSender>().player = behaviour;
		Make("RightButton", manager.GUIPanel).AddComponent<GUIPlayerMsgSender>().player = behaviour;
		manager.jumpPanel = Panel("jumpPanel", false);
		Make("JumpButton", manager.jumpPanel).AddComponent<JumpButton>().player = behaviour;
		manager.scoreLabelPanel = Panel("scoreLabelPanel", false);
		manager.scoreLabel = Make("scoreLabel", manager.scoreLabelPanel).AddComponent<UILabel>();
		manager.GameOverPanel = Panel("GameOverPanel", false);
		manager.youWinPanel = Panel("youWinPanel", false);
		manager.anchorSettings = Panel("anchorSettings", false, "Delete", "BackFSettings");
		manager.anchorFace = Panel("anchorFace", false, "FLogin", "FShare", "FInvite", "BackFace");
		manager.faceBrain = Make("faceBrain", manager.anchorFace);
		manager.faceBrain.AddComponent<FacebookBrain>();
		manager.GamecenterIcon = Panel("GamecenterIcon", false);

		// Only backGround0 starts active.
		manager.backGrounds = new GameObject[] { Make("backGround0"), Make("backGround1", null, 0, 0, false), Make("backGround2", null, 0, 0, false) };
		manager.IntroSound = Sound("IntroSound");
		manager.deathSound = Sound("deathSound");
		manager.InGameSound1 = Sound("InGameSound1");
		manager.winSound = Sound("winSound");
		manager.IntroSound.audio.Play();

		// Slot 0 is an empty level; levels 1 to 20 share one layout and all start inactive.
		manager.levels = new GameObject[21];
		manager.levels[0] = Make("Level0", null, 0, 0, false);
		for (int n = 1; n <= 20; n++)
		{
			GameObject level = manager.levels[n] = Make("Level" + n, null, 0, 0, false);
			// 16 ground tiles from x -5 to 10, then a raised tile at (2, 1), a trap at x 6, and
			// the flag at (-3, 1).
			for (int x = -5; x <= 10; x++)
			{
				Tile(level, x, 0);
			}
			Tile(level, 2, 1);
			Trap(level, 6);
			GameObject flag = Make("EndFlag", level, -3, 1);
			// A 2-tall box centred at y 1 spans y 0 to 2, covering the player's 0.55 to 1.45.
			Box(flag, 0.5f, 2, 0, true);
			flag.AddComponent<EndFlagScript>();
			RotationAnimation wave = flag.AddComponent<RotationAnimation>();
			wave.scale1 = new Vector3(0, 0, 10);
			wave.scale2 = new Vector3(0, 0, 0);
			wave.scale3 = new Vector3(0, 0, 350);
			wave.time = 0.2f;
			// Only level 1 gets the Mob, at x 8.
			if (n == 1)
			{
				GameObject mob = Make("Mob", level, 8, 1);
				MobMoverScript mover = mob.AddComponent<MobMoverScript>();
				mover.transAmount = 0.1f;
				mover.time = 0.1f;
				mover.normalSprite = new Sprite { name = "MobStand" };
				mover.moveSprite = new Sprite { name = "MobWalk" };
				mob.AddComponent<SpriteRenderer>().sprite = mover.normalSprite;
			}
		}

		// These prefabs are kept inactive so that only their Instantiate copies, which Instantiate
		// activates, take part in frames and collisions.
		creator.textures = new GameObject[] { Tile(null, 0, 0), Make("UpperTile", null, 0, 0, false) };
		creator.textures[0].SetActive(false);
		creator.GroundTraps = new GameObject[] { Trap(null, 0) };
		creator.GroundTraps[0].SetActive(false);
		creator.endlessPrefab = Make("EndlessStart", null, 0, 0, false);
		for (int x = -2; x <= 4; x++)
		{
			Tile(creator.endlessPrefab, x, 0);
		}
		// Trigger puts the box at y 0 or y 2; at 8 tall it spans -4 to 4 or -2 to 6.
		creator.triggerPrefab = Trigger("CreateTrigger", 0);
		creator.triggerPrefab.AddComponent<TriggerEndless>();
		creator.triggerScorePrefab = Trigger("ScoreTrigger", 0);
		creator.triggerScorePrefab.AddComponent<ScoreTriggerEndless>();
		creator.checkPointPrefab = Trigger("CheckPoint", 2);
		creator.checkPointPrefab.AddComponent<CheckPointEndless>();
	}

	private static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
	{
		GameObject made = new GameObject(name);
		// Positions stay world positions, so the parent only groups the object for activation and
		// Destroy.
		made.transform.parent = parent == null ? null : parent.transform;
		made.transform.position = new Vector3(x, y, 0);
		made.SetActive(active);
		return made;
	}

	/// <summary>
	/// A panel whose children are its buttons, each wired to the manager.
	/// </summary>
	private static GameObject Panel(string name, bool active, params string[] buttons)
	{
		// The buttons are made after the panel, so they are active only when the panel is active.
		GameObject panel = Make(name, null, 0, 0, active);
		foreach (string button in buttons)
		{
			Make(button, panel).AddComponent<GameManagerButtons>().manager = manager;
		}
		panels.Add(panel);
		return panel;
	}

	private static GameObject Sound(string name)
	{
		GameObject sound = Make(name);
		sound.AddComponent<AudioSource>();
		return sound;
	}

	private static void Box(GameObject owner, float width, float height, float offsetY, bool trigger)
	{
		// Box sizes are always 2D, with z left at 0.
		Collider2D box = owner.AddComponent<Collider2D>();
		box.size = new Vector3(width, height, 0);
		box.offset = new Vector3(0, offsetY, 0);
		box.isTrigger = trigger;
	}

	private static GameObject Tile(GameObject parent, float x, float y)
	{
		GameObject tile = Make("Ground", parent, x, y);
		Box(tile, 1, 1, 0, false);
		return tile;
	}

	/// <summary>
	/// A trap on the ground tile at x, its trigger reaching above the ground.
	/// </summary>
	private static GameObject Trap(GameObject parent, float x)
	{
		GameObject trap = Make("Trap", parent, x, 0);
		trap.tag = "Trap";
		// The offset of 0.6 and height of 0.2 put the box at y 0.5 to 0.7, level with the top of
		// the ground tile, and 0.4 wide.
		Box(trap, 0.4f, 0.2f, 0.6f, true);
		trap.AddComponent<TrapScript>();
		// The Animator starts disabled.
		trap.AddComponent<Animator>().enabled = false;
		return trap;
	}

	/// <summary>
	/// An inactive prefab whose trigger is tall enough that the player passes through it walking
	/// or jumping.
	/// </summary>
	private static GameObject Trigger(string name, float y)
	{
		GameObject trigger = Make(name, null, 0, y, false);
		// Only 0.2 wide, so it is crossed in a few frames of movement.
		Box(trigger, 0.2f, 8, 0, true);
		return trigger;
	}
}
