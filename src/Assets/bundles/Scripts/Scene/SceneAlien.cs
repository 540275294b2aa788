/*
 * Keeps an alien's eye 0.08 units from the unit's centre toward its target after the base scene
 * update, or centred when it has no target.
 */
using UnityEngine;
using Xft;

public class SceneAlien: SceneObject
{
	public GameObject eyeObject;
	public bool onTheEdgeTest;

	GreenUnit greenUnit;
	
	public override void SetGreenObject(GreenObject greenObject)
	{
		base.SetGreenObject(greenObject);
		greenUnit = greenObject as GreenUnit;
	}

	public override void UpdateSceneObject()
	{
		// Mirrors the unit's edge flag each update.
		onTheEdgeTest = greenUnit.onTheEdge;
		base.UpdateSceneObject();

		Vector3 targetDir = Vector3.zero;
		if(greenUnit.greenTarget != null)
		{
			targetDir = (greenUnit.greenTarget.position-greenUnit.position).normalized;
		}

		Vector3 pos = eyeObject.transform.position;
		pos.x = greenUnit.position.x+0.08f*targetDir.x;
		pos.y = greenUnit.position.y+0.08f*targetDir.y;
		eyeObject.transform.position = pos;
	}
}
