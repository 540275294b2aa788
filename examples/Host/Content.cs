// The GreenSceneContent prefab, built in code with every object and reference that GreenController
// and its parts use. All art is a blank placeholder: a sprite that only keeps its name.
using System;
using System.Linq;
using UnityEngine;

public static class Content
{
	public static GameObject Build()
	{
		GameObject root = new GameObject("GreenSceneContent");
		// GreenController, AdStarter, GreenInput, AtlasStorage and Sounds all share this one
		// object, which lets HostGame.Status reach the sounds through c.GetComponent<Sounds>().
		GameObject controllerObject = Child(root, "Controller", Vector3.zero, true);
		GreenController controller = controllerObject.AddComponent<GreenController>();
		controller.adStarter = controllerObject.AddComponent<AdStarter>();
		controllerObject.AddComponent<GreenInput>();
		AtlasStorage atlas = controllerObject.AddComponent<AtlasStorage>();
		atlas.abstactAtlas = new tk2dSpriteCollectionData { name = "abstract" };
		atlas.metalAtlas = new tk2dSpriteCollectionData { name = "metal" };
		Sounds sounds = controllerObject.AddComponent<Sounds>();
		// These are two separate AudioSource components on the same object, and Status reads and
		// then clears the played-name list of each.
		sounds.audioSource = controllerObject.AddComponent<AudioSource>();
		sounds.musicSource = controllerObject.AddComponent<AudioSource>();
		// This makes one clip per enum name, in the order Enum.GetNames returns them, which is
		// sorted by value. SoundsEnum2 has only LIGHTNING, so soundsPack2 holds a single clip
		// named "LIGHTNING".
		sounds.soundsPack1 = Clips(Enum.GetNames(typeof(SoundsEnum)));
		sounds.soundsPack2 = Clips(Enum.GetNames(typeof(SoundsEnum2)));
		// This makes five music clips, named Music0 to Music4.
		sounds.musicPack = Clips(Enumerable.Range(0, 5).Select(track => "Music" + track).ToArray());
		controller.gateEndMat = new Material { name = "GateEnd" };

		GameObject gameCamera = Child(root, "GameCamera", Vector3.zero, true);
		gameCamera.AddComponent<Camera>();
		gameCamera.AddComponent<tk2dCamera>();
		controller.cameraFallow = gameCamera.AddComponent<CameraFallow>();

		// The UI camera sits 100 units back, so screens at local z 10 lie 10 units in front of it,
		// Loading lies 40 units in front and Background 50.
		GameObject ui = Child(root, "UICamera", new Vector3(0f, 0f, -100f), true);
		ui.AddComponent<Camera>();

		// The menu starts inactive, so every button below it fails activeInHierarchy until game
		// code shows it, and until then HostGame's click command answers that the button is not
		// shown.
		GameObject menu = Child(ui, "Menu", new Vector3(0f, 0f, 10f), false);
		MenuController menuController = menu.AddComponent<MenuController>();
		controller.menuObject = menuController;
		menuController.menuRoot = Child(menu, "MenuRoot", Vector3.zero, true);
		controller.titleObject = Child(menuController.menuRoot, "Title", new Vector3(0f, 2f, 0f), true);
		// The start and options buttons are active themselves, so they appear as soon as Menu is
		// activated.
		controller.startButton = Button(menuController.menuRoot, "StartButton", true);
		// On the menu screen, Status prints this text.
		controller.startText = Text(controller.startButton.gameObject, "StartText", "Start");
		controller.optionsButton = Button(menuController.menuRoot, "OptionsButton", true);
		menuController.newGameButton = Child(menu, "NewGameButton", Vector3.zero, false);
		// The lock button starts at x -4.5, and HostGame.SlideLock drags it to x -2.5, a slide of
		// 2 units to the right.
		menuController.lockedButton = Button(menu, "LockButton", true);
		menuController.lockedButton.transform.localPosition = new Vector3(-4.5f, 3f, 0f);
		// This object is hidden by default, and Status adds the best gems and time only while its
		// own activeSelf is true.
		GameObject best = Child(menu, "BestScore", new Vector3(0f, -2f, 0f), false);
		menuController.bestSceneScore = best.AddComponent<SceneScore>();
		menuController.bestSceneScore.gemsScore = Text(best, "Gems", "");
		menuController.bestSceneScore.timeScore = Text(best, "Time", "");

		GameObject gameMenu = Child(ui, "GameMenu", new Vector3(0f, 0f, 10f), false);
		GameMenuController gameMenuController = gameMenu.AddComponent<GameMenuController>();
		controller.gameMenuController = gameMenuController;
		// The four anchors share one row at y -2.6, with two on the left at x -5.2 and -2.8 and
		// two on the right at 2.8 and 5.2.
		gameMenuController.leftAnchoir = Anchor(gameMenu, "LeftAnchor", -5.2f);
		gameMenuController.rightAnchoir = Anchor(gameMenu, "RightAnchor", -2.8f);
		gameMenuController.attackAnchoir = Anchor(gameMenu, "AttackAnchor", 2.8f);
		gameMenuController.jumpAnchoir = Anchor(gameMenu, "JumpAnchor", 5.2f);
		gameMenuController.leftButton = TouchButton(gameMenuController.leftAnchoir, "LeftButton", "arrow_left");
		gameMenuController.rightButton = TouchButton(gameMenuController.rightAnchoir, "RightButton", "arrow_right");
		gameMenuController.attackButton = TouchButton(gameMenuController.attackAnchoir, "AttackButton", "hit_slide");
		gameMenuController.jumpButton = TouchButton(gameMenuController.jumpAnchoir, "JumpButton", "arrow_up");
		// This relies on TouchButton's layout: child 0 of the button is the Back sprite and Back's
		// child 0 is the icon, here the "hit_slide" sprite.
		gameMenuController.attackSprite = gameMenuController.attackButton.transform.GetChild(0).GetChild(0).GetComponent<tk2dSprite>();
		gameMenuController.pauseButton = Button(gameMenu, "PauseButton", true).gameObject;
		gameMenuController.gemText = Text(gameMenu, "GemText", "0");
		// The skip button hangs directly under the UI camera rather than under GameMenu, and it
		// starts hidden.
		gameMenuController.skipButton = Button(ui, "SkipButton", false).gameObject;

		// Options, Pause and Continue start hidden while their buttons are active themselves.
		// HostGame finds these buttons by name, inactive ones included, and checks their
		// visibility separately.
		controller.optionsObject = Child(ui, "Options", new Vector3(0f, 0f, 10f), false);
		// These are the initial labels, which Status prints on the options screen as "Layout 1,
		// music ON".
		gameMenuController.layoutButtonText = Text(Button(controller.optionsObject, "LayoutButton", true).gameObject, "LayoutText", "Layout 1");
		gameMenuController.musicButtonText = Text(Button(controller.optionsObject, "MusicButton", true).gameObject, "MusicText", "ON");
		Button(controller.optionsObject, "BackButton", true);
		controller.pauseObject = Child(ui, "Pause", new Vector3(0f, 0f, 10f), false);
		Button(controller.pauseObject, "ResumeButton", true);
		Button(controller.pauseObject, "ExitButton", true);
		controller.continueObject = Child(ui, "Continue", new Vector3(0f, 0f, 10f), false);
		Button(controller.continueObject, "ContinueButton", true);
		controller.loadingObject = Child(ui, "Loading", new Vector3(0f, 0f, 40f), false);
		// Among the screens under the UI camera, Background is the only one that starts active.
		controller.bgObject = Child(ui, "Background", new Vector3(0f, 0f, 50f), true);

		GameObject missle = Child(root, "SceneMissle", Vector3.zero, true);
		controller.sceneMissle = missle.AddComponent<SceneMissle>();
		controller.sceneMissle.missleSprite = Sprite(missle, "MissleSprite", "laserRed06");
		// The missile gets its own puff effect as a child, which starts hidden.
		controller.sceneMissle.puffEffect = Puff(missle);
		return root;
	}

	/// <summary>
	/// The parent is set before localPosition, so the position is relative to the parent. Only the
	/// child's own active flag is set, so its children keep theirs and appear whenever it is
	/// activated.
	/// </summary>
	public static GameObject Child(GameObject parent, string name, Vector3 localPosition, bool active)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = localPosition;
		child.SetActive(active);
		return child;
	}

	public static tk2dSprite Sprite(GameObject parent, string name, string spriteName)
	{
		// The sprite sits on its own active child at the parent's origin, and spriteName selects
		// the frame it shows.
		tk2dSprite sprite = Child(parent, name, Vector3.zero, true).AddComponent<tk2dSprite>();
		sprite.SetSprite(spriteName);
		return sprite;
	}

	public static tk2dTextMesh Text(GameObject parent, string name, string text)
	{
		tk2dTextMesh textMesh = Child(parent, name, Vector3.zero, true).AddComponent<tk2dTextMesh>();
		textMesh.text = text;
		return textMesh;
	}

	// A placeholder puff: four sprites around its centre, hidden until the game starts it.
	public static PuffEffect Puff(GameObject parent)
	{
		GameObject puff = Child(parent, "PuffEffect", Vector3.zero, false);
		for (int i = 0; i < 4; i++)
		{
			// The four corners are traced from i as follows: i=0 gives (0.1, 0.1), i=1 gives (0.1,
			// -0.1), i=2 gives (-0.1, -0.1) and i=3 gives (-0.1, 0.1), since x depends on i<2 and
			// y on i%3==0.
			Sprite(puff, "PuffPoint", "explosive_broken").transform.localPosition = new Vector3(i < 2 ? 0.1f : -0.1f, i % 3 == 0 ? 0.1f : -0.1f, 0f);
		}
		// The component is added after its sprites exist, so PuffEffect.InitPuffEffect, which
		// gathers child sprites including inactive ones, finds all four of them.
		return puff.AddComponent<PuffEffect>();
	}

	static AudioClip[] Clips(string[] names)
	{
		// Each clip carries only a name, and AudioSource records that name when the clip is
		// played.
		return names.Select(name => new AudioClip { name = name }).ToArray();
	}

	static tk2dButton Button(GameObject parent, string name, bool active)
	{
		return Child(parent, name, Vector3.zero, active).AddComponent<tk2dButton>();
	}

	static tk2dCameraAnchor Anchor(GameObject parent, string name, float x)
	{
		// Every anchor uses y -2.6, and only x differs between them.
		return Child(parent, name, new Vector3(x, -2.6f, 0f), true).AddComponent<tk2dCameraAnchor>();
	}

	// The button with its collider, its sliced back sprite (child 0) and the icon below that.
	static FastButton TouchButton(tk2dCameraAnchor anchor, string name, string icon)
	{
		GameObject button = Child(anchor.gameObject, name, Vector3.zero, true);
		// The collider keeps BoxCollider's default size of one unit on each side.
		button.AddComponent<BoxCollider>();
		// Back is the button's first child and the icon is Back's first child, and the
		// attackSprite lookup in Build depends on this order.
		tk2dSlicedSprite back = Child(button, "Back", Vector3.zero, true).AddComponent<tk2dSlicedSprite>();
		back.SetSprite("button_back");
		Sprite(back.gameObject, "Icon", icon);
		// FastButton is added last, after its collider and sprites already exist.
		return button.AddComponent<FastButton>();
	}
}
