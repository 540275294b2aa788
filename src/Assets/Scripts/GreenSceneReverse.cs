/*
 * Converts between the Unity scene and the level model held by GreenController. ReverseScene walks
 * every SceneObject under the scene, including inactive ones, builds a unit or object for each one
 * not yet linked, fills greenUnits, greenObjects and greenPlayer, and links each one back.
 * CreateScene adds scene objects for missiles and for units that nothing is linked to, and sets
 * the end-gate particle material. ClearCustomComponents strips helper components from the scene
 * hierarchy.
 */
using UnityEngine;

public class GreenSceneReverse
{
	public static void ReverseScene()
	{
		GreenScene greenScene = GreenController.Get().greenScene;
		GreenLevelData levelData = GreenController.Get().levelData;
		SceneObject[] sceneObjects = greenScene.GetComponentsInChildren<SceneObject>(true);
		foreach (SceneObject sceneObject in sceneObjects)
		{
			// Objects already linked are skipped, so running this again adds no duplicates to the
			// level lists.
			if (sceneObject.greenObject == null)
			{
				GreenObject greenObject = null;
				bool isObject = true;
				// This first chain handles unit traits: each new unit goes into greenUnits at once
				// and clears isObject, so it never also lands in greenObjects.
				if (sceneObject.trait == GreenObject.GreenTrait.PLAYER)
				{
					// Each PLAYER object replaces greenPlayer, so with several of them the last
					// one processed is kept as greenPlayer while all stay in greenUnits.
					levelData.greenPlayer = new UnitPlayer();
					greenObject = levelData.greenPlayer;
					levelData.greenUnits.Add(levelData.greenPlayer);
					isObject = false;
					if (sceneObject.trait2 == GreenObject.GreenTrait2.PLAYER_INTRO)
					{
						levelData.greenPlayer.greenAI = new PlayerIntroAI();
					}
					else if (sceneObject.trait2 == GreenObject.GreenTrait2.PLAYER_END)
					{
						levelData.greenPlayer.greenAI = new PlayerOutroAI();
					}
					else if (sceneObject.trait2 == GreenObject.GreenTrait2.PLAYER_TELEPORT_IN)
					{
						levelData.greenPlayer.visible = false;
					}
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.RED_ENEMY)
				{
					UnitRed unitRed = new UnitRed();
					greenObject = unitRed;
					levelData.greenUnits.Add(unitRed);
					isObject = false;
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.YELLOW_ENEMY)
				{
					UnitYellow unitYellow = new UnitYellow();
					greenObject = unitYellow;
					levelData.greenUnits.Add(unitYellow);
					isObject = false;
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.BLUE_ENEMY)
				{
					UnitBlue unitBlue = new UnitBlue();
					greenObject = unitBlue;
					levelData.greenUnits.Add(unitBlue);
					isObject = false;
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.ALIEN_ALLY)
				{
					UnitAlly unitAlly = new UnitAlly();
					greenObject = unitAlly;
					levelData.greenUnits.Add(unitAlly);
					isObject = false;
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.ALIEN_SUCKER || sceneObject.trait == GreenObject.GreenTrait.ALIEN_SUCKER_ENEMY)
				{
					UnitSucker unitSucker = new UnitSucker();
					greenObject = unitSucker;
					levelData.greenUnits.Add(unitSucker);
					isObject = false;
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.ALIEN_FLOATER)
				{
					UnitFloater unitFloater = new UnitFloater();
					greenObject = unitFloater;
					levelData.greenUnits.Add(unitFloater);
					isObject = false;
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.ALIEN_LION_ENEMY)
				{
					UnitLion unitLion = new UnitLion();
					greenObject = unitLion;
					levelData.greenUnits.Add(unitLion);
					isObject = false;
				}
				// A separate if chain, not an else branch: unit traits match none of its cases, so
				// a unit built above is kept.
				if (sceneObject.trait == GreenObject.GreenTrait.OBJECT_SHAKER)
				{
					greenObject = new GreenShaker();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.TELEPORT_EFFECT)
				{
					greenObject = new GreenTeleportEffect();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.GATE_END)
				{
					greenObject = new GreenGate();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.KEY_GATE)
				{
					greenObject = new GreenKeyGate();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.GEM)
				{
					greenObject = new GreenGem();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.LASER_PISTOL)
				{
					greenObject = new GreenLaserPistol();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.LASER_SWORD || sceneObject.trait == GreenObject.GreenTrait.SWORD_ARMORY)
				{
					greenObject = new GreenLaserSword();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.KEY)
				{
					greenObject = new GreenKey();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.GEAR_BUTTON)
				{
					greenObject = new GreenGearButton();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.GEAR_GATE)
				{
					greenObject = new GreenGearGate();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.GEAR_LASER)
				{
					greenObject = new GreenGearCannon();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.GEAR_PIPE)
				{
					greenObject = new GearPipe();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.LASER_GATE)
				{
					greenObject = new GreenLaserGate();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.SAND)
				{
					greenObject = new GreenSand();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.CRATE)
				{
					greenObject = new GreenCrate();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.CHAIN)
				{
					greenObject = new GreenChain();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.CIRCLE_LASER || sceneObject.trait == GreenObject.GreenTrait.CIRCLE_LASER_SMALL)
				{
					greenObject = new GreenLaserCircle();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.BRICK)
				{
					greenObject = new GreenBrick();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.PLATFORM)
				{
					greenObject = new GreenPlatform();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.LEAVER)
				{
					greenObject = new GreenLeaver();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.FORCE_FIELD)
				{
					greenObject = new GreenForceField();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.SOURCER_ARMORY)
				{
					greenObject = new GreenSourcer();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.LAVA)
				{
					greenObject = new GreenLava();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.METEOR)
				{
					greenObject = new GreenMeteor();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.SPACESHIP)
				{
					greenObject = new GreenSpaceship();
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.STAR)
				{
					greenObject = new GreenStar();
				}
				else if (isObject)
				{
					greenObject = new GreenObject();
				}
				greenObject.position = sceneObject.transform.position;
				greenObject.rotation = sceneObject.transform.rotation;
				greenObject.scale = sceneObject.transform.localScale;
				greenObject.visible = sceneObject.visible;
				// Vertices are stored as world positions of the child transforms, in the order the
				// vertecs array lists them.
				foreach (Transform vertex in sceneObject.vertecs)
				{
					greenObject.vertecs.Add(vertex.position);
				}
				SceneUtils.ConvertBoxCollider(greenObject, sceneObject);
				// Runs once the vertex list and the collider conversion have filled in the object.
				greenObject.CalculateZeroRadius();
				greenObject.trait = sceneObject.trait;
				greenObject.trait2 = sceneObject.trait2;
				// Links the scene object to its model object; the null check above and the scan in
				// CreateScene both rely on this link.
				sceneObject.SetGreenObject(greenObject);
				if (isObject)
				{
					levelData.greenObjects.Add(greenObject);
				}
			}
		}
	}

	public static void CreateScene()
	{
		GreenScene greenScene = GreenController.Get().greenScene;
		GreenLevelData levelData = GreenController.Get().levelData;
		// Captured before missiles are spawned, so the new missile objects are not part of the
		// scans below.
		SceneObject[] sceneObjects = greenScene.GetComponentsInChildren<SceneObject>(true);
		foreach (GreenMissle greenMissle in levelData.greenMissles)
		{
			SceneMissle sceneMissle = UnityEngine.Object.Instantiate<GameObject>(GreenController.Get().sceneMissle.gameObject).GetComponent<SceneMissle>();
			sceneMissle.transform.parent = greenScene.transform;
			sceneMissle.trait = greenMissle.trait;
			sceneMissle.trait2 = greenMissle.trait2;
			sceneMissle.SetGreenObject(greenMissle);
		}
		foreach (GreenUnit greenUnit in levelData.greenUnits)
		{
			bool hasSceneObject = false;
			// Compares by reference against every scene object without stopping early; a unit
			// counts as placed if any scene object holds it.
			for (int j = 0; j < sceneObjects.Length; j++)
			{
				if (sceneObjects[j].greenObject == greenUnit)
				{
					hasSceneObject = true;
				}
			}
			if (!hasSceneObject)
			{
				// Units that ReverseScene linked are found above and skipped; only unlinked units
				// get a new scene unit here.
				SceneUnitBuilder.CreateSceneUnit(greenUnit);
			}
		}
		foreach (SceneObject sceneObject in sceneObjects)
		{
			if (sceneObject.trait == GreenObject.GreenTrait.GATE_END)
			{
				// Only the first particle system found under a gate gets gateEndMat; gates without
				// one are left unchanged.
				ParticleSystem[] particleSystems = sceneObject.GetComponentsInChildren<ParticleSystem>(true);
				if (particleSystems.Length > 0)
				{
					particleSystems[0].gameObject.GetComponent<ParticleSystemRenderer>().material = GreenController.Get().gateEndMat;
				}
			}
		}
	}

	/// <summary>
	/// Object.Destroy takes effect at the end of the frame, so the destroyed components still exist
	/// until then.
	/// </summary>
	public static void ClearCustomComponents()
	{
		GreenScene greenScene = GreenController.Get().greenScene;
		BoxCollider[] boxColliders = greenScene.GetComponentsInChildren<BoxCollider>(true);
		for (int i = 0; i < boxColliders.Length; i++)
		{
			// A box collider on the scene root itself is kept; every other one below it is
			// destroyed.
			if (boxColliders[i].gameObject != greenScene.gameObject)
			{
				UnityEngine.Object.Destroy(boxColliders[i]);
			}
		}
		foreach (CustomBlock customBlock in greenScene.GetComponentsInChildren<CustomBlock>(true))
		{
			UnityEngine.Object.Destroy(customBlock);
		}
		foreach (CustomLava customLava in greenScene.GetComponentsInChildren<CustomLava>(true))
		{
			UnityEngine.Object.Destroy(customLava);
		}
		foreach (BlockDecorator blockDecorator in greenScene.GetComponentsInChildren<BlockDecorator>(true))
		{
			UnityEngine.Object.Destroy(blockDecorator);
		}
		foreach (SandBridge sandBridge in greenScene.GetComponentsInChildren<SandBridge>(true))
		{
			// Moves every child of a sand bridge up to the scene root before destroying the
			// bridge, so the children outlive it. Each move lowers childCount, which ends the
			// loop.
			while (sandBridge.transform.childCount > 0)
			{
				sandBridge.transform.GetChild(0).parent = greenScene.transform;
			}
			UnityEngine.Object.Destroy(sandBridge.gameObject);
		}
	}
}
