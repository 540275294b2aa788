/*
 * Points a floater's eye 0.08 units from its eye background toward the target, or centres it with
 * no target. On the first update after the unit becomes inactive, it hides the eye and shows a
 * cross sprite.
 */
using UnityEngine;
using Xft;

public class SceneFloater: SceneObject
{
	public tk2dSprite backSprite;
	public GameObject eyeObject;
	tk2dSprite eyeBack;
	GreenUnit greenU;

	public override void InitSceneObject()
	{
		base.InitSceneObject();
		// The eye background is the eye object's parent, so the eye must be a child of a
		// tk2dSprite.
		eyeBack = eyeObject.transform.parent.GetComponent<tk2dSprite>();
	}

	public override void SetGreenObject(GreenObject greenObject)
	{
		base.SetGreenObject(greenObject);
		greenU = greenObject as GreenUnit;
	}

	public override void UpdateSceneObject()
	{
		base.UpdateSceneObject();
		Vector3 targetDir = Vector3.zero;
		if(greenU.greenTarget != null)
		{
			targetDir = (greenU.greenTarget.position-greenU.position).normalized;
		}

		if (greenU.active)
		{
			Vector3 pos = eyeObject.transform.position;
			pos.x = eyeBack.transform.position.x+0.08f*targetDir.x;
			pos.y = eyeBack.transform.position.y+0.08f*targetDir.y;
			eyeObject.transform.position = pos;
		}
		else if(eyeObject.activeInHierarchy)
		{
			eyeObject.SetActive(false);
			eyeBack.SetSprite("alienRedCross");
		}
	}
}
