// Level files: SceneRoot<N>.txt becomes the prefab Levels/SceneRoot<N>, a GreenScene root with one
// GameObject a line. A line is: TRAIT TRAIT2 x y rotation width height visible [x1 y1 x2 y2 ...]
// ('#' starts a comment). Width and height above 0 give a BoxCollider; further numbers are the
// polygon's vertices around the object, clockwise with the first edge on top.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xft;
using static GreenObject;

/// <summary>
/// Level text is turned into GameObject hierarchies that match what the game reads, and the Content
/// helpers create every object.
/// </summary>
public static class Levels
{
	public static void Register(string folder)
	{
		// Each match is registered under its file name, so SceneRoot3.txt becomes
		// "Levels/SceneRoot3". A bad line in any file throws out of Register.
		foreach (string file in Directory.GetFiles(folder, "SceneRoot*.txt"))
		{
			Resources.Register("Levels/" + Path.GetFileNameWithoutExtension(file), Build(File.ReadAllLines(file)));
		}
	}

	public static GameObject Build(IEnumerable<string> lines)
	{
		GameObject root = new GameObject("SceneRoot");
		root.AddComponent<GreenScene>();
		int number = 0;
		foreach (string line in lines)
		{
			// Every line bumps the counter, blank and comment lines included, so the number in an
			// error matches the line in the file.
			number++;
			// Anything after '#' is dropped before splitting on whitespace, so a line holding only
			// a comment is skipped.
			string[] parts = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
			{
				continue;
			}
			// A line has eight fixed fields plus x y pairs: 8 fields give no vertices, 10 give one
			// vertex, and an odd count such as 9 is rejected.
			if (parts.Length < 8 || parts.Length % 2 != 0)
			{
				throw new FormatException("level line " + number + ": TRAIT TRAIT2 x y rotation width height visible [x1 y1 ...] expected");
			}
			// The trait is parsed case-insensitively. An unknown trait name throws
			// ArgumentException, not the FormatException above.
			GreenTrait trait = Enum.Parse<GreenTrait>(parts[0], true);
			// Numbers are read with the invariant culture, so decimals must use a dot, as in
			// "1.5".
			float Number(int index) => float.Parse(parts[index], CultureInfo.InvariantCulture);
			// The object is named after the trait as written and is placed at x y with z 0.
			GameObject gameObject = Content.Child(root, parts[0], new Vector3(Number(2), Number(3), 0f), true);
			// The rotation is in degrees about the z axis.
			gameObject.transform.localRotation = Quaternion.Euler(0f, 0f, Number(4));
			// Root is created first, so it is child 0, which is the child
			// SceneObject.UpdateSceneObject shows or hides to match visible.
			GameObject visual = Content.Child(gameObject, "Root", Vector3.zero, true);
			// The sprite name is the lowercased trait, so GEAR_PIPE gives "gear_pipe".
			visual.AddComponent<tk2dSprite>().SetSprite(parts[0].ToLowerInvariant());
			SceneObject sceneObject = AddSceneClass(gameObject, visual, trait);
			sceneObject.trait = trait;
			sceneObject.trait2 = Enum.Parse<GreenTrait2>(parts[1], true);
			// bool.Parse accepts true or false in any case, and a value such as "1" or "yes"
			// throws FormatException.
			sceneObject.visible = bool.Parse(parts[7]);
			// Both sizes must be positive, so a width and height of "2 0" add no collider. The box
			// is one unit deep.
			if (Number(5) > 0f && Number(6) > 0f)
			{
				gameObject.AddComponent<BoxCollider>().size = new Vector3(Number(5), Number(6), 1f);
			}
			// Pairs from index 8 onward become Vertex children in the object's local space, so
			// they move and turn with the object. For example, "... true 0 1 1 1" adds (0,1) and
			// (1,1).
			for (int i = 8; i < parts.Length; i += 2)
			{
				sceneObject.vertecs.Add(Content.Child(gameObject, "Vertex", new Vector3(Number(i), Number(i + 1), 0f), true).transform);
			}
		}
		return root;
	}

	// The Scene class that suits the trait, with the placeholder children it reads.
	static SceneObject AddSceneClass(GameObject gameObject, GameObject visual, GreenTrait trait)
	{
		switch (trait)
		{
			// All five character traits share ScenePlayer and get the same children.
			case GreenTrait.PLAYER:
			case GreenTrait.RED_ENEMY:
			case GreenTrait.YELLOW_ENEMY:
			case GreenTrait.BLUE_ENEMY:
			case GreenTrait.ALIEN_ALLY:
				ScenePlayer player = gameObject.AddComponent<ScenePlayer>();
				player.smileSprite = Content.Sprite(visual, "Smile", "green_smile");
				// Only the hand starts active; the blaster and the stored sword start hidden.
				player.swordRootObject = WeaponRoot(visual, "Hand", true);
				// WeaponRoot's sprite is its child 0, so this gets the HandRot sprite object.
				player.swordRotObject = player.swordRootObject.transform.GetChild(0).gameObject;
				player.blasterRootObject = WeaponRoot(visual, "Blaster", false);
				player.swordStoreObject = WeaponRoot(visual, "Sword", false);
				// The SwordRot sprite object carries the weapon trail, and the trail's renderer is
				// a Renderer on that same object.
				GameObject trail = player.swordStoreObject.transform.GetChild(0).gameObject;
				trail.AddComponent<XWeaponTrail>().trailRenderer = trail.AddComponent<Renderer>();
				// The puff and swirl are children of the object rather than of Root, so hiding
				// Root through visible leaves them alone.
				player.puffEffect = Content.Puff(gameObject);
				GameObject swirl = Content.Child(gameObject, "Swirl", Vector3.zero, true);
				Content.Sprite(swirl, "SwirlSprite", "swirl");
				player.swirlSprite = swirl.AddComponent<SpriteSwirl>();
				return player;
			case GreenTrait.ALIEN_SUCKER:
			case GreenTrait.ALIEN_SUCKER_ENEMY:
				SceneAlienEnemy sucker = gameObject.AddComponent<SceneAlienEnemy>();
				sucker.backSprite = Content.Sprite(visual, "Back", "alienEnemySquare");
				// The sprites nest as Back, then EyeBack, then Eye, and eyeObject is the innermost
				// one.
				sucker.eyeObject = Content.Sprite(Content.Sprite(sucker.backSprite.gameObject, "EyeBack", "alienRedEye").gameObject, "Eye", "whiteEyeBack").gameObject;
				return sucker;
			case GreenTrait.ALIEN_LION_ENEMY:
				SceneLionEnemy lion = gameObject.AddComponent<SceneLionEnemy>();
				lion.eyeObject = Content.Sprite(Content.Sprite(visual, "EyeBack", "alienRedEye").gameObject, "Eye", "whiteEyeBack").gameObject;
				return lion;
			case GreenTrait.SAND:
				SceneSand sand = gameObject.AddComponent<SceneSand>();
				sand.sandSprite = Content.Sprite(visual, "Sand", "blockGrey");
				sand.puffEffect = Content.Puff(gameObject);
				return sand;
			case GreenTrait.CRATE:
				SceneCrate crate = gameObject.AddComponent<SceneCrate>();
				crate.sandSprite = Content.Sprite(visual, "Crate", "crate");
				crate.puffEffect = Content.Puff(gameObject);
				return crate;
			case GreenTrait.CHAIN:
				SceneRope rope = gameObject.AddComponent<SceneRope>();
				rope.sandSprite = Content.Sprite(visual, "Chain", "chain");
				rope.puffEffect = Content.Puff(gameObject);
				return rope;
			case GreenTrait.BRICK:
				SceneBrick brick = gameObject.AddComponent<SceneBrick>();
				brick.sandSprite = Content.Sprite(visual, "Brick", "brick");
				brick.puffEffect = Content.Puff(gameObject);
				return brick;
			case GreenTrait.GEAR_BUTTON:
				SceneButton button = gameObject.AddComponent<SceneButton>();
				button.buttonObject = Content.Child(visual, "Button", new Vector3(0f, 0.148f, 0.1f), true).transform;
				return button;
			case GreenTrait.LEAVER:
				SceneLeaver leaver = gameObject.AddComponent<SceneLeaver>();
				leaver.baseSprite = Content.Sprite(visual, "Leaver", "switchRed_left");
				return leaver;
			case GreenTrait.GEAR_PIPE:
				ScenePipe pipe = gameObject.AddComponent<ScenePipe>();
				pipe.liquidObject = Content.Child(visual, "Liquid", Vector3.zero, true).transform;
				return pipe;
			case GreenTrait.FORCE_FIELD:
				SceneForce force = gameObject.AddComponent<SceneForce>();
				// The effect starts hidden with a single Ring sprite, which
				// ForceEffect.InitPuffEffect gathers.
				GameObject effect = Content.Child(gameObject, "ForceEffect", Vector3.zero, false);
				Content.Sprite(effect, "Ring", "force_ring");
				force.forceEffect = effect.AddComponent<ForceEffect>();
				return force;
			case GreenTrait.GEAR_LASER:
				// A cannon gets no extra children.
				return gameObject.AddComponent<SceneCannon>();
			case GreenTrait.TEXT:
				SceneScore score = gameObject.AddComponent<SceneScore>();
				score.gemsScore = Content.Text(visual, "Gems", "");
				score.timeScore = Content.Text(visual, "Time", "");
				return score;
			case GreenTrait.GATE_END:
				// The gate end is a plain SceneObject with a particle child under Root.
				GameObject particles = Content.Child(visual, "Particles", Vector3.zero, true);
				particles.AddComponent<ParticleSystem>();
				particles.AddComponent<ParticleSystemRenderer>();
				return gameObject.AddComponent<SceneObject>();
			// Any other trait gets a plain SceneObject with no extra children.
			default:
				return gameObject.AddComponent<SceneObject>();
		}
	}

	/// <summary>
	/// This returns the root, whose child 0 is a sprite named name plus "Rot" that shows the
	/// lowercased name; for example, "Blaster" gives BlasterRot with sprite "blaster".
	/// </summary>
	static GameObject WeaponRoot(GameObject parent, string name, bool active)
	{
		GameObject weaponRoot = Content.Child(parent, name, Vector3.zero, active);
		Content.Sprite(weaponRoot, name + "Rot", name.ToLowerInvariant());
		return weaponRoot;
	}
}
