/*
 * Draws a sucker enemy from its UnitSucker state. The eye looks toward the target or the walking
 * direction, and becomes a cross once the unit is inactive. The body sprite swells while on a
 * target and otherwise squashes with the unit's squeeze value.
 */
using UnityEngine;
using Xft;

public class SceneAlienEnemy: SceneObject
{
	public tk2dSprite backSprite;
	public GameObject eyeObject;
	public tk2dSprite eyeBack;
	UnitSucker alienSucker;

	public override void InitSceneObject()
	{
		base.InitSceneObject();
		eyeBack = eyeObject.transform.parent.GetComponent<tk2dSprite>();
		// Only the ALIEN_SUCKER_ENEMY trait gets this tint; other traits keep the sprite's colour.
		if (greenObject.trait == GreenObject.GreenTrait.ALIEN_SUCKER_ENEMY)
		{
			backSprite.color = new Color(0.32941177f, 0.23529412f, 0.13725491f, 0.6862745f);
		}
	}

	public override void SetGreenObject(GreenObject greenObject)
	{
		base.SetGreenObject(greenObject);
		alienSucker = greenObject as UnitSucker;
	}

	public override void UpdateSceneObject()
	{
		base.UpdateSceneObject();
		Vector3 targetDir = Vector3.zero;
		if(alienSucker.greenTarget != null)
		{
			targetDir = (alienSucker.greenTarget.position-alienSucker.position).normalized;
		}
		else if(alienSucker.moveRight)
		{
			targetDir = Vector3.right;
		}
		else if(alienSucker.moveLeft)
		{
			targetDir = Vector3.left;
		}

		if (alienSucker.active)
		{
			Vector3 pos = eyeObject.transform.position;
			pos.x = backSprite.transform.position.x+0.08f*targetDir.x;
			pos.y = backSprite.transform.position.y+0.08f*targetDir.y;
			eyeObject.transform.position = pos;
		}
		else if(eyeObject.activeInHierarchy)
		{
			eyeObject.SetActive(false);
			eyeBack.SetSprite("alienRedCross");
		}

		if(alienSucker.onTarget)
		{
			backSprite.scale = Vector3.Lerp(backSprite.scale, 1.2f*Vector3.one, 4f*GreenTime.dt);
		}
		else
		{
			if(!alienSucker.edgeDrop)
			{
				// Example: squeeze 0.5 gives scale (1.1, 0.9, 1), wider and flatter; the edge-drop
				// branch swaps the axes to (0.9, 1.1, 1) and nudges the body up instead of down.
				backSprite.scale = new Vector3(1f+0.2f*alienSucker.squeeze, 1f-0.2f*alienSucker.squeeze, 1f);
				if(alienSucker.horizontalEdgeDir != GreenEdge.EdgeDirection.NONE)
				{
					backSprite.transform.localPosition = Vector3.zero+0.05f*alienSucker.squeeze*Vector3.down;
				}
			}
			else
			{
				backSprite.scale = new Vector3(1f-0.2f*alienSucker.squeeze, 1f+0.2f*alienSucker.squeeze, 1f);
				if(alienSucker.horizontalEdgeDir != GreenEdge.EdgeDirection.NONE)
				{
					backSprite.transform.localPosition = Vector3.zero-0.1f*alienSucker.squeeze*Vector3.down;
				}
			}
		}
	}
}
