using System;
using UnityEngine;

public class GreenSceneReverse
{
	public static void ReverseScene()
	{
		GreenScene greenScene = GreenController.Get().greenScene;
		GreenLevelData levelData = GreenController.Get().levelData;
		SceneObject[] componentsInChildren = greenScene.GetComponentsInChildren<SceneObject>(true);
		foreach (SceneObject sceneObject in componentsInChildren)
		{
			if (sceneObject.greenObject == null)
			{
				GreenObject greenObject = null;
				bool flag = true;
				if (sceneObject.trait == GreenObject.GreenTrait.PLAYER)
				{
					levelData.greenPlayer = new UnitPlayer();
					greenObject = levelData.greenPlayer;
					levelData.greenUnits.Add(levelData.greenPlayer);
					flag = false;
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
					flag = false;
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.YELLOW_ENEMY)
				{
					UnitYellow unitYellow = new UnitYellow();
					greenObject = unitYellow;
					levelData.greenUnits.Add(unitYellow);
					flag = false;
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.BLUE_ENEMY)
				{
					UnitBlue unitBlue = new UnitBlue();
					greenObject = unitBlue;
					levelData.greenUnits.Add(unitBlue);
					flag = false;
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.ALIEN_ALLY)
				{
					UnitAlly unitAlly = new UnitAlly();
					greenObject = unitAlly;
					levelData.greenUnits.Add(unitAlly);
					flag = false;
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.ALIEN_SUCKER || sceneObject.trait == GreenObject.GreenTrait.ALIEN_SUCKER_ENEMY)
				{
					UnitSucker unitSucker = new UnitSucker();
					greenObject = unitSucker;
					levelData.greenUnits.Add(unitSucker);
					flag = false;
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.ALIEN_FLOATER)
				{
					UnitFloater unitFloater = new UnitFloater();
					greenObject = unitFloater;
					levelData.greenUnits.Add(unitFloater);
					flag = false;
				}
				else if (sceneObject.trait == GreenObject.GreenTrait.ALIEN_LION_ENEMY)
				{
					UnitLion unitLion = new UnitLion();
					greenObject = unitLion;
					levelData.greenUnits.Add(unitLion);
					flag = false;
				}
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
				else if (flag)
				{
					greenObject = new GreenObject();
				}
				greenObject.position = sceneObject.transform.position;
				greenObject.rotation = sceneObject.transform.rotation;
				greenObject.scale = sceneObject.transform.localScale;
				greenObject.visible = sceneObject.visible;
				foreach (Transform transform in sceneObject.vertecs)
				{
					greenObject.vertecs.Add(transform.transform.position);
				}
				SceneUtils.ConvertBoxCollider(greenObject, sceneObject);
				greenObject.CalculateZeroRadius();
				greenObject.trait = sceneObject.trait;
				greenObject.trait2 = sceneObject.trait2;
				sceneObject.SetGreenObject(greenObject);
				if (flag)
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
		SceneObject[] componentsInChildren = greenScene.GetComponentsInChildren<SceneObject>(true);
		foreach (GreenMissle greenMissle in levelData.greenMissles)
		{
			SceneMissle component = UnityEngine.Object.Instantiate<GameObject>(GreenController.Get().sceneMissle.gameObject).GetComponent<SceneMissle>();
			component.transform.parent = greenScene.transform;
			component.trait = greenMissle.trait;
			component.trait2 = greenMissle.trait2;
			component.SetGreenObject(greenMissle);
		}
		foreach (GreenUnit greenUnit in levelData.greenUnits)
		{
			bool flag = false;
			for (int j = 0; j < componentsInChildren.Length; j++)
			{
				if (componentsInChildren[j].greenObject == greenUnit)
				{
					flag = true;
				}
			}
			if (!flag)
			{
				SceneUnitBuilder.CreateSceneUnit(greenUnit);
			}
		}
		foreach (SceneObject sceneObject in componentsInChildren)
		{
			if (sceneObject.trait == GreenObject.GreenTrait.GATE_END)
			{
				ParticleSystem[] componentsInChildren2 = sceneObject.GetComponentsInChildren<ParticleSystem>(true);
				if (componentsInChildren2.Length > 0)
				{
					componentsInChildren2[0].gameObject.GetComponent<ParticleSystemRenderer>().material = GreenController.Get().gateEndMat;
				}
			}
		}
	}

	public static void ClearCustomComponents()
	{
		GreenScene greenScene = GreenController.Get().greenScene;
		BoxCollider[] componentsInChildren = greenScene.GetComponentsInChildren<BoxCollider>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (componentsInChildren[i].gameObject != greenScene.gameObject)
			{
				UnityEngine.Object.Destroy(componentsInChildren[i]);
			}
		}
		foreach (CustomBlock obj in greenScene.GetComponentsInChildren<CustomBlock>(true))
		{
			UnityEngine.Object.Destroy(obj);
		}
		foreach (CustomLava obj2 in greenScene.GetComponentsInChildren<CustomLava>(true))
		{
			UnityEngine.Object.Destroy(obj2);
		}
		foreach (BlockDecorator obj3 in greenScene.GetComponentsInChildren<BlockDecorator>(true))
		{
			UnityEngine.Object.Destroy(obj3);
		}
		foreach (SandBridge sandBridge in greenScene.GetComponentsInChildren<SandBridge>(true))
		{
			while (sandBridge.transform.childCount > 0)
			{
				sandBridge.transform.GetChild(0).transform.parent = greenScene.transform;
			}
			UnityEngine.Object.Destroy(sandBridge.gameObject);
		}
	}
}
