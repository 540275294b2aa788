/*
 * Drives a lion enemy's eye: it looks toward the target, otherwise right or left by walking
 * direction, and sits 0.08 units off the eye background. Once the unit is inactive, the eye is
 * replaced by a cross sprite.
 */
using UnityEngine;
using Xft;

public class SceneLionEnemy: SceneObject
{
	public GameObject eyeObject;
	/// <summary>
	/// Public, but InitSceneObject overwrites it with the eye object's parent sprite.
	/// </summary>
	public tk2dSprite eyeBack;
	UnitLion alienLion;

	public bool onTheEdgeTest;

	public override void InitSceneObject()
	{
		base.InitSceneObject();
		eyeBack = eyeObject.transform.parent.GetComponent<tk2dSprite>();
	}
	
	public override void SetGreenObject(GreenObject greenObject)
	{
		base.SetGreenObject(greenObject);
		alienLion = greenObject as UnitLion;
	}

	public override void UpdateSceneObject()
	{
		onTheEdgeTest = alienLion.onTheEdge;
		base.UpdateSceneObject();

		Vector3 targetDir = Vector3.zero;
		// Target direction wins over walking direction; with neither, the eye stays centred.
		if (alienLion.greenTarget != null)
		{
			targetDir = (alienLion.greenTarget.position - alienLion.position).normalized;
		}
		else if (alienLion.moveRight)
		{
			targetDir = Vector3.right;
		}
		else if (alienLion.moveLeft)
		{
			targetDir = Vector3.left;
		}

		if (alienLion.active)
		{
			Vector3 pos = eyeObject.transform.position;
			pos.x = eyeBack.transform.position.x+0.08f*targetDir.x;
			pos.y = eyeBack.transform.position.y+0.08f*targetDir.y;
			eyeObject.transform.position = pos;
		}
		else if (eyeObject.activeInHierarchy)
		{
			eyeObject.SetActive(false);
			eyeBack.SetSprite("alienRedCross");
		}
	}
}
