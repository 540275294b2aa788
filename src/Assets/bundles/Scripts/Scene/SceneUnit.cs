/*
 * Animates a unit's sword and face from its GreenUnit. During an attack, the sword is posed
 * between one of three start/end keyframe pairs by attackIv; otherwise it drifts by a small random
 * walk. The face sprite follows greenSmile on change, and on the first inactive update the first
 * child is pushed to z = -9.
 */
using UnityEngine;
using Xft;

public class SceneUnit: SceneObject
{
	public GameObject swordRootObject;
	public GameObject swordRotObject;
	public GameObject fasttrackObejct;
	public tk2dSprite smileSprite;

	public Vector3 unitMove;

	GreenUnit greenUnit;
	GreenUnit.GreenSmile greenSmile;

	bool shiftedPos;
	float lastUpdate;

	public override void SetGreenObject(GreenObject greenObject)
	{
		base.SetGreenObject(greenObject);
		greenUnit = greenObject as GreenUnit;
	}

	public override void UpdateSceneObject()
	{
		base.UpdateSceneObject();
		unitMove = greenUnit.moveVector;
		if (greenUnit.swordAttack != 0)
		{
			Vector3 startRot = startRot1, endRot = endRot1;
			Vector3 startPos = startPos1, endPos = endPos1;
			// swordAttack 2 and 3 pick their own keyframes; any other nonzero value, 1 included,
			// uses set 1.
			if(greenUnit.swordAttack == 2)
			{
				startRot = startRot2;
				endRot = endRot2;

				startPos = startPos2;
				endPos = endPos2;
			}
			else if (greenUnit.swordAttack == 3)
			{
				startRot = startRot3;
				endRot = endRot3;

				startPos = startPos3;
				endPos = endPos3;
			}

			swordRootObject.transform.localScale = new Vector3(greenUnit.swordSide, 1f, 1f);
			swordRotObject.transform.localPosition = Vector3.Lerp(startPos, endPos, greenUnit.attackIv);
			// Euler angles are interpolated as plain vectors, so the sword sweeps the full numeric
			// range: set 2 turns z from 400 to 120, 280 degrees. Example, set 1 at attackIv 0.5:
			// position (0.315, -0.068, -0.1), z rotation 233.5.
			swordRotObject.transform.localRotation = Quaternion.Euler(Vector3.Lerp(startRot, endRot, greenUnit.attackIv));
		}
		else
		{
			// At most every 0.1 s, the drift target steps up to 0.01 per axis, clamped to ±0.1,
			// and the z tilt steps up to 3 degrees, clamped to ±10. The sword eases toward that
			// target offset by (0.3, 0, -0.1).
			if(Time.time-lastUpdate > 0.1f)
			{
				lastUpdate = Time.time;
				floatPos.x += Random.Range(-0.01f, 0.01f);
				floatPos.y += Random.Range(-0.01f, 0.01f);

				floatPos.x = Mathf.Max(floatPos.x, -0.1f);
				floatPos.x = Mathf.Min(floatPos.x, 0.1f);

				floatPos.y = Mathf.Max(floatPos.y, -0.1f);
				floatPos.y = Mathf.Min(floatPos.y, 0.1f);

				floatRot.z += Random.Range(-3f, 3f);
				floatRot.z = Mathf.Max(floatRot.z, -10f);
				floatRot.z = Mathf.Min(floatRot.z, 10f);
			}
			swordRootObject.transform.localScale = new Vector3(greenUnit.swordSide, 1f, 1f);
			swordRotObject.transform.localPosition = Vector3.Lerp(swordRotObject.transform.localPosition, floatPos+new Vector3(0.3f, 0f, -0.1f), 4f*Time.deltaTime);
			swordRotObject.transform.localRotation = Quaternion.Lerp(swordRotObject.transform.localRotation, Quaternion.Euler(floatRot), 4f*Time.deltaTime);
		}

		if (greenSmile != greenUnit.greenSmile)
		{
			if (greenUnit.greenSmile == GreenUnit.GreenSmile.FLAT)
			{
				smileSprite.SetSprite("green_flat");
			}
			else if (greenUnit.greenSmile == GreenUnit.GreenSmile.SMILE)
			{
				smileSprite.SetSprite("green_smile");
			}
			else if (greenUnit.greenSmile == GreenUnit.GreenSmile.TIRED)
			{
				smileSprite.SetSprite("green_tired");
			}
			else if (greenUnit.greenSmile == GreenUnit.GreenSmile.JOY)
			{
				smileSprite.SetSprite("green_joy");
			}

			greenSmile = greenUnit.greenSmile;
		}

		// shiftedPos makes the z change run once.
		if (!greenUnit.active && !shiftedPos)
		{
			Vector3 pos = transform.GetChild(0).transform.position;
			pos.z = -9f;
			transform.GetChild(0).transform.position = pos;
			shiftedPos = true;
		}
	}

	/// <summary>
	/// Keyframes for the three swing types: positions are local positions of swordRotObject, and
	/// rotations are Euler degrees.
	/// </summary>
	Vector3 startPos1 = new Vector3(0.13f, -0.16f, -0.1f);
	Vector3 endPos1 = new Vector3(0.5f, 0.024f, -0.1f);
	Vector3 startRot1 = new Vector3(50f, 50f, 147f);
	Vector3 endRot1 = new Vector3(50f, 50f, 320f);

	Vector3 startPos2 = new Vector3(0.13f, 0.1f, -0.1f);
	Vector3 endPos2 = new Vector3(0.5f, -0.1f, -0.1f);
	Vector3 startRot2 = new Vector3(0f, 0f, 400f);
	Vector3 endRot2 = new Vector3(0f, 0f, 120f);

	Vector3 startPos3 = new Vector3(0.013f, 0.024f, -0.1f);
	Vector3 endPos3 = new Vector3(0.5f, -0.16f, -0.1f);
	Vector3 startRot3 = new Vector3(-50f, 50f, 30f);
	Vector3 endRot3 = new Vector3(-50f, 50f, -140f);

	Vector3 floatPos = Vector3.zero;
	Vector3 floatRot = Vector3.zero;
}
