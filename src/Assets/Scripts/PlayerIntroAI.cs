/*
 * Scripted intro for the player unit, run as a numbered stage machine. Each stage acts once or
 * until a goal is reached, then sets waitTime to pause before the next. The player walks in, picks
 * up the SPECIAL_SIGN1 object, tilts and swings it, changes expression, and is teleported out
 * while the sign drops, after which the next level loads. Objects are found by scanning the
 * level's objects for a trait.
 */
using UnityEngine;

public class PlayerIntroAI : GreenAI
{
	private int stage;

	private GreenObject sign;

	private float waitTime;

	private float rotation;

	public override void InitAI(GreenUnit greenObj)
	{
		base.InitAI(greenObj);
		greenObj.greenSmile = GreenUnit.GreenSmile.TIRED;
		// Player input is blocked for the scene.
		GreenController.Get().blockGameControlls = true;
	}

	public override void UpdateAI(GreenUnit greenObj)
	{
		base.UpdateAI(greenObj);
		if (waitTime > 0f)
		{
			waitTime -= GreenTime.dt;
			return;
		}
		if (stage == 0)
		{
			greenObj.position.x += 0.75f * GreenTime.dt;
			if (greenObj.position.x > -0.61f)
			{
				greenObj.position.x = -0.61f;
				waitTime = 2f;
				stage = 1;
				foreach (GreenObject greenObject in GreenLevelData.Get().greenObjects)
				{
					if (greenObject.trait == GreenObject.GreenTrait.SPECIAL_SIGN2)
					{
						greenObject.visible = true;
						// Returning after the first SPECIAL_SIGN2 shows just that one.
						return;
					}
				}
			}
			return;
		}
		if (stage == 1)
		{
			// If no SPECIAL_SIGN1 exists, the machine stays at stage 1.
			foreach (GreenObject greenObject in GreenLevelData.Get().greenObjects)
			{
				if (greenObject.trait == GreenObject.GreenTrait.SPECIAL_SIGN1)
				{
					sign = greenObject;
					stage = 2;
					waitTime = 1f;
					return;
				}
			}
			return;
		}
		if (stage == 2)
		{
			// The sign is held at an offset of (0.3, 0.3) from the player and one unit lower on z.
			sign.position = greenObj.position + Vector3.back + new Vector3(0.3f, 0.3f, 0f);
			waitTime = 2f;
			stage = 3;
			return;
		}
		if (stage == 3)
		{
			greenObj.position.x += 0.5f * GreenTime.dt;
			sign.position = greenObj.position + Vector3.back + new Vector3(0.3f, 0.3f, 0f);
			if (greenObj.position.x > 0f)
			{
				greenObj.position.x = 0f;
				sign.position = greenObj.position + Vector3.back + new Vector3(0.3f, 0.3f, 0f);
				waitTime = 1.5f;
				stage = 4;
				return;
			}
		}
		else
		{
			if (stage == 4)
			{
				// rotation eases to -20 over 2 s, then stage 5 snaps it to 50 at 700 per second
				// (about 0.1 s). The sign is turned by the negated value.
				rotation -= 10f * GreenTime.dt;
				if (rotation < -20f)
				{
					rotation = -20f;
					stage = 5;
					waitTime = 3f;
				}
				sign.rotation = Quaternion.Euler(0f, 0f, -rotation);
				return;
			}
			if (stage == 5)
			{
				rotation += 700f * GreenTime.dt;
				if (rotation > 50f)
				{
					rotation = 50f;
					stage = 6;
					waitTime = 1f;
					Sounds.PlaySound(SoundsEnum.COLLIDE);
				}
				sign.rotation = Quaternion.Euler(0f, 0f, -rotation);
				return;
			}
			if (stage == 6)
			{
				foreach (GreenObject greenObject in GreenLevelData.Get().greenObjects)
				{
					if (greenObject.trait == GreenObject.GreenTrait.OBJECT_SHAKER)
					{
						(greenObject as GreenShaker).StopShaker();
						break;
					}
				}
				foreach (GreenObject greenObject in GreenLevelData.Get().greenObjects)
				{
					if (greenObject.trait == GreenObject.GreenTrait.SPECIAL_SIGN2)
					{
						greenObject.visible = false;
						break;
					}
				}
				stage = 7;
				waitTime = 3f;
				return;
			}
			if (stage == 7)
			{
				greenObj.greenSmile = GreenUnit.GreenSmile.FLAT;
				stage = 8;
				waitTime = 3f;
				return;
			}
			if (stage == 8)
			{
				greenObj.greenSmile = GreenUnit.GreenSmile.SMILE;
				stage = 9;
				waitTime = 3f;
				return;
			}
			if (stage == 9)
			{
				foreach (GreenObject greenObject in GreenLevelData.Get().greenObjects)
				{
					if (greenObject.trait == GreenObject.GreenTrait.SPECIAL_SIGN3)
					{
						greenObject.visible = true;
						Sounds.PlaySound(SoundsEnum2.LIGHTNING);
						break;
					}
				}
				foreach (GreenObject greenObject in GreenLevelData.Get().greenObjects)
				{
					if (greenObject.trait == GreenObject.GreenTrait.TELEPORT_EFFECT)
					{
						(greenObject as GreenTeleportEffect).TeleportHide(greenObj);
						break;
					}
				}
				waitTime = 1f;
				// There is no stage 10; stage 9 goes straight to 11.
				stage = 11;
				return;
			}
			if (stage == 11)
			{
				foreach (GreenObject greenObject in GreenLevelData.Get().greenObjects)
				{
					if (greenObject.trait == GreenObject.GreenTrait.SPECIAL_SIGN3)
					{
						greenObject.visible = false;
						break;
					}
				}
				// Falls at 0.9 per second until y = -3, then waits 3 s before stage 12 loads the
				// next level once. Stage 13 has no branch, so nothing runs afterwards.
				sign.position.y -= 0.9f * GreenTime.dt;
				if (sign.position.y < -3f)
				{
					sign.position.y = -3f;
					waitTime = 3f;
					stage = 12;
				}
			}
			else if (stage == 12)
			{
				GreenController.Get().ChangeLevel(true);
				stage = 13;
			}
		}
	}
}
