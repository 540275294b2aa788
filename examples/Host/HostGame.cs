// Unity's part for one run of the game: the first scene (a GameObject with SceneLoader), the
// prefabs, 60 frames a second of game time, and typed commands turned into keys, taps and touches.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The touches are kept between commands. Every command goes through Run, and game time only
/// advances inside Frames.
/// </summary>
public class HostGame
{
	/// <summary>
	/// One step of game time is about 0.0167 seconds, so "frames 60" advances one second.
	/// </summary>
	public const float FrameTime = 1f / 60f;

	/// <summary>
	/// These are the active touches. Each fingerId is the index of left, right, jump or attack, so
	/// each control has at most one touch.
	/// </summary>
	readonly List<Touch> touches = new List<Touch>();

	/// <summary>
	/// Both prefab sources are registered before the SceneLoader object is created. A level line
	/// that fails to parse throws here, outside Run's error handling.
	/// </summary>
	public HostGame(string levelsFolder)
	{
		Resources.Register("GreenSceneContent", Content.Build());
		Levels.Register(levelsFolder);
		new GameObject("SceneLoader").AddComponent<SceneLoader>();
	}

	/// <summary>
	/// This is set by the quit command, or by Frames once it sees Application.quitRequested, and
	/// Program stops reading input when it becomes true.
	/// </summary>
	public bool Ended { get; private set; }

	// The live controller, once SceneLoader has instantiated the content.
	public GreenController Controller
	{
		// The controller is looked up on every read. It is null until a GreenController is found,
		// and Click, TouchButton and Status treat null as the game not having started.
		get { return (GreenController)UnityEngine.Object.FindObjectOfType(typeof(GreenController)); }
	}

	// Runs one command line and answers with the status line (or what went wrong).
	public string Run(string line)
	{
		// Execute answers null on success, and that null becomes the status line. Only parse
		// failures become "not understood", for example "frames abc" (FormatException), "hold"
		// with no key (ArgumentNullException, which is an ArgumentException) or "frames
		// 99999999999" (OverflowException); other exceptions propagate.
		try
		{
			return Execute(line) ?? Status();
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
		{
			return "not understood: " + line;
		}
	}

	// Runs one command line; answers what went wrong, or null.
	public string Execute(string line)
	{
		// A null separator splits on any whitespace and RemoveEmptyEntries drops the gaps, so "
		// frames   5 " gives ["frames", "5"]. A blank line gives no words and runs as "status".
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		string argument = words.Length > 1 ? words[1] : null;
		switch (words.Length == 0 ? "status" : words[0])
		{
			case "frames":
				// Without a count, one frame is stepped. A zero or negative count steps no frames
				// but still republishes the touches.
				Frames(argument == null ? 1 : int.Parse(argument, CultureInfo.InvariantCulture));
				return null;
			case "hold":
				Input.Hold(Key(argument));
				return null;
			case "release":
				Input.Release(Key(argument));
				return null;
			// The key is held for exactly one frame and released for the next, two frames in all.
			case "tap":
				Input.Hold(Key(argument));
				Frames(1);
				Input.Release(Key(argument));
				Frames(1);
				return null;
			case "axis":
				// This needs a name and a value, as in "axis Horizontal -1". If the value is
				// missing, float.Parse throws before SetAxis is called.
				Input.SetAxis(argument, float.Parse(words.Length > 2 ? words[2] : null, CultureInfo.InvariantCulture));
				return null;
			case "click":
				return Click(argument);
			case "touch":
				return TouchButton(argument, words.Length > 2 ? words[2] : null);
			case "status":
				return null;
			case "quit":
				Ended = true;
				return null;
			default:
				// Command names are matched case-sensitively, so "Frames" is unknown.
				return "unknown command: " + words[0];
		}
	}

	public void Frames(int count)
	{
		// The loop stops early once the application asks to quit.
		for (int i = 0; i < count && !Application.quitRequested; i++)
		{
			// Input sees the touches before each step, so a touch added as Began is seen as Began
			// in exactly one step.
			Input.SetTouches(touches);
			Engine.Step(FrameTime);
			// The loop walks backwards so that RemoveAt does not skip the next element. For
			// example, "touch jump down" then "frames 3" shows Began, Stationary, Stationary, and
			// a later "touch jump up" shows Ended for one step before the touch is dropped.
			for (int t = touches.Count - 1; t >= 0; t--)
			{
				Touch touch = touches[t];
				if (touch.phase == TouchPhase.Ended)
				{
					touches.RemoveAt(t);
				}
				else
				{
					touch.phase = TouchPhase.Stationary;
					// The changed copy is stored back so that the list holds the new phase.
					touches[t] = touch;
				}
			}
		}
		// The touches are republished after the loop so that Input already shows the aged phases
		// before the next command runs.
		Input.SetTouches(touches);
		Ended |= Application.quitRequested;
	}

	static KeyCode Key(string name)
	{
		// Parsing is case-insensitive, so "space" and "Space" both give KeyCode.Space. An unknown
		// name throws ArgumentException, which Run reports as not understood.
		return Enum.Parse<KeyCode>(name, true);
	}

	// What a tap on that menu button does; a hidden button does nothing.
	string Click(string name)
	{
		// The name-to-button table is built from the live controller on every call. After checking
		// that the button is visible in the hierarchy, the action is invoked directly; "start" and
		// "continue" both run ContinueGame.
		GreenController c = Controller;
		if (c == null)
		{
			return "the game has not started yet";
		}
		GameMenuController gameMenu = c.gameMenuController;
		Dictionary<string, (GameObject button, Action action)> buttons = new Dictionary<string, (GameObject, Action)>
		{
			["start"] = (c.startButton.gameObject, c.ContinueGame),
			["options"] = (c.optionsButton.gameObject, c.ShowOptions),
			["layout"] = (Find(c.optionsObject, "LayoutButton"), gameMenu.ChangeLayout),
			["music"] = (Find(c.optionsObject, "MusicButton"), gameMenu.ChangeMusic),
			["back"] = (Find(c.optionsObject, "BackButton"), c.ExitOptions),
			["pause"] = (gameMenu.pauseButton, c.PauseGame),
			["resume"] = (Find(c.pauseObject, "ResumeButton"), c.BackToGame),
			["exit"] = (Find(c.pauseObject, "ExitButton"), c.ExitToMenu),
			["skip"] = (gameMenu.skipButton, c.SkipIntro),
			["continue"] = (Find(c.continueObject, "ContinueButton"), c.ContinueGame),
			["newgame"] = (c.menuObject.lockedButton.gameObject, () => SlideLock(c.menuObject.lockedButton)),
		};
		// A missing or unknown name is answered with the list of valid names.
		if (name == null || !buttons.TryGetValue(name, out (GameObject button, Action action) clicked))
		{
			return "click what? " + string.Join(", ", buttons.Keys);
		}
		if (!clicked.button.activeInHierarchy)
		{
			return "the " + name + " button is not shown";
		}
		clicked.action();
		return null;
	}

	// Presses the lock button, slides it to the unlock spot and lets it go.
	static void SlideLock(tk2dButton lockButton)
	{
		// Press comes before the move and Release after it, so the button sees a drag. From the
		// position Content.Build gives it, x goes from -4.5 to -2.5 while y and z stay the same.
		lockButton.Press();
		Vector3 position = lockButton.transform.localPosition;
		position.x = -2.5f;
		lockButton.transform.localPosition = position;
		lockButton.Release();
	}

	static GameObject Find(GameObject parent, string name)
	{
		// Inactive buttons are included, because their screens may be hidden when the table is
		// built.
		return parent.GetComponentsInChildren<tk2dButton>(true).First(button => button.name == name).gameObject;
	}

	// A finger on an on-screen button: down begins a touch at the button, up ends it.
	string TouchButton(string name, string state)
	{
		GreenController c = Controller;
		// The array follows the same order as the name list below, so a name's index both picks
		// the button and becomes the fingerId: left 0, right 1, jump 2, attack 3.
		FastButton[] buttons = c == null ? new FastButton[0] : new[] { c.gameMenuController.leftButton, c.gameMenuController.rightButton, c.gameMenuController.jumpButton, c.gameMenuController.attackButton };
		int finger = Array.IndexOf(new[] { "left", "right", "jump", "attack" }, name);
		if (finger < 0 || (state != "down" && state != "up") || buttons.Length == 0)
		{
			return "touch left|right|jump|attack down|up";
		}
		FastButton button = buttons[finger];
		// The view camera is needed to turn the button's position into a screen position.
		if (!button.gameObject.activeInHierarchy || button.viewCamera == null)
		{
			return "the touch controls are not shown";
		}
		// A second "down" for the same finger replaces the old touch with a fresh Began one, while
		// an "up" with no touch for that finger changes nothing.
		int index = touches.FindIndex(touch => touch.fingerId == finger);
		if (state == "down")
		{
			if (index >= 0)
			{
				touches.RemoveAt(index);
			}
			// The touch lands on the button's centre in screen pixels. With
			// Camera.WorldToScreenPoint's 1280x720 screen at 100 pixels a unit, a button 5.2 units
			// left of the camera and 2.6 below it maps to (120, 100).
			touches.Add(new Touch { fingerId = finger, position = button.viewCamera.WorldToScreenPoint(button.transform.position), phase = TouchPhase.Began });
		}
		else if (index >= 0)
		{
			Touch touch = touches[index];
			touch.phase = TouchPhase.Ended;
			touches[index] = touch;
		}
		// The touches are published at once, so Input shows the change even before the next frame.
		Input.SetTouches(touches);
		return null;
	}

	// screen | level | player position and state | weapon | gems | level time | sounds since the last line
	public string Status()
	{
		GreenController c = Controller;
		if (c == null)
		{
			return "starting";
		}
		// The screens are checked in this order, so a visible pause screen wins over options and
		// the rest, and "loading" only counts before the game has started.
		string screen = c.pauseObject.activeInHierarchy ? "pause"
			: c.optionsObject.activeInHierarchy ? "options"
			: c.continueObject.activeInHierarchy ? "continue"
			: c.loadingObject.activeInHierarchy && !c.gameStarted ? "loading"
			: c.gameStarted ? "game"
			: c.menuObject.gameObject.activeInHierarchy ? "menu" : "none";
		List<string> parts = new List<string> { screen };
		if (screen == "menu")
		{
			parts.Add(c.startText.text + (c.menuObject.bestSceneScore.gameObject.activeSelf ? ", best " + c.menuObject.bestSceneScore.gemsScore.text + " gems " + c.menuObject.bestSceneScore.timeScore.text : ""));
		}
		else if (screen == "options")
		{
			parts.Add(c.gameMenuController.layoutButtonText.text + ", music " + c.gameMenuController.musicButtonText.text);
		}
		// Level details need both a scene and level data; otherwise only the saved level from
		// GreenPrefs is reported.
		if (c.greenScene != null && c.levelData != null)
		{
			UnitPlayer player = c.levelData.greenPlayer;
			// An inactive player reads as "dropped" even when it is also paralysed or frozen.
			string state = !player.active ? "dropped" : player.paralysis ? "paralysed" : player.freeze ? "frozen" : "alive";
			parts.Add("level " + c.levelData.GetCurrentLevel());
			// The invariant culture and two decimals make the position print as, for example,
			// "player 1.50,-2.00 alive" in any locale.
			parts.Add(string.Format(CultureInfo.InvariantCulture, "player {0:F2},{1:F2} {2}", player.position.x, player.position.y, state));
			parts.Add("weapon " + player.greenWeapon);
			parts.Add("gems " + c.levelData.GetCurrentGems() + " all " + c.levelData.GetAllGems());
			parts.Add("time " + c.levelData.GetCurrentTime());
		}
		else
		{
			parts.Add("saved level " + GreenPrefs.GetCurrentLevel());
		}
		Sounds sounds = c.GetComponent<Sounds>();
		// audioSource's names come first, then musicSource's. Both lists are cleared so that each
		// sound is reported once, as in "sounds LIGHTNING,Music0", or "sounds -" when nothing has
		// played.
		List<string> played = sounds.audioSource.played.Concat(sounds.musicSource.played).ToList();
		sounds.audioSource.played.Clear();
		sounds.musicSource.played.Clear();
		parts.Add("sounds " + (played.Count == 0 ? "-" : string.Join(",", played)));
		return string.Join(" | ", parts);
	}
}
