/*
 * Scripted ending for the player unit. InitAI finds the player and ally spaceships by trait2, plus
 * the score text and credits objects; for each, the last match wins. UpdateAI walks the player to
 * its ship and boards it, then runs timers wait1 to wait7 one after another through an else-if
 * chain, each firing its action when it reaches zero.
 */
using UnityEngine;

public class PlayerOutroAI : GreenAI
{
	private GreenSpaceship playerSpaceship;

	private GreenSpaceship allySpaceship;

	private GreenObject endScoreObject;

	private GreenObject creditsObject;

	private bool triggered;

	private float wait1;

	private float wait2;

	private float wait3;

	private float wait4;

	private float wait5;

	private float wait6;

	private float wait7;

	public override void InitAI(GreenUnit greenObj)
	{
		base.InitAI(greenObj);
		GreenController.Get().blockGameControlls = true;
		foreach (GreenObject greenObject in GreenLevelData.Get().greenObjects)
		{
			if (greenObject.trait == GreenObject.GreenTrait.SPACESHIP)
			{
				if (greenObject.trait2 == GreenObject.GreenTrait2.PLAYER_END)
				{
					playerSpaceship = greenObject as GreenSpaceship;
				}
				else if (greenObject.trait2 == GreenObject.GreenTrait2.ALLY_END)
				{
					allySpaceship = greenObject as GreenSpaceship;
				}
			}
			else if (greenObject.trait == GreenObject.GreenTrait.TEXT)
			{
				endScoreObject = greenObject;
			}
			else if (greenObject.trait == GreenObject.GreenTrait.CREDITS)
			{
				creditsObject = greenObject;
			}
		}
	}

	public override void UpdateAI(GreenUnit greenObj)
	{
		base.UpdateAI(greenObj);
		if (!triggered)
		{
			// Walks right at 1 unit per second. The separate >= test also boards at once if the
			// player starts at or past the ship.
			if (greenObj.position.x < playerSpaceship.position.x)
			{
				greenObj.position.x += GreenTime.dt;
			}
			if (greenObj.position.x >= playerSpaceship.position.x)
			{
				playerSpaceship.BoardUnit(greenObj);
				triggered = true;
				wait1 = 3f;
			}
		}
		else if (wait1 > 0f)
		{
			wait1 -= GreenTime.dt;
			if (wait1 <= 0f)
			{
				playerSpaceship.LiftOff();
				allySpaceship.LiftOff();
				wait2 = 5f;
			}
		}
		else if (wait2 > 0f)
		{
			wait2 -= GreenTime.dt;
			if (wait2 <= 0f)
			{
				playerSpaceship.Hover();
				allySpaceship.Hover();
				wait3 = 9f;
				endScoreObject.visible = true;
				foreach (GreenObject greenObject in GreenLevelData.Get().greenObjects)
				{
					if (greenObject.trait == GreenObject.GreenTrait.STAR)
					{
						(greenObject as GreenStar).StarFalling();
					}
				}
			}
		}
		else if (wait3 > 0f)
		{
			wait3 -= GreenTime.dt;
			if (wait3 <= 0f)
			{
				GreenController.Get().cameraFallow.StopFallowing();
				playerSpaceship.LiftOff();
				allySpaceship.LiftOff();
				wait4 = 3f;
			}
		}
		else if (wait4 > 0f)
		{
			wait4 -= GreenTime.dt;
			if (wait4 <= 0f)
			{
				playerSpaceship.Hover();
				allySpaceship.Hover();
				wait5 = 10f;
				creditsObject.visible = true;
			}
		}
		else
		{
			// After boarding, the timers run 3, 5, 9, 3, 10, 10 and 15 s, so the level changes
			// about 55 s later.
			if (wait5 > 0f)
			{
				wait5 -= GreenTime.dt;
				if (wait5 <= 0f)
				{
					wait6 = 10f;
				}
				// During wait5, credits and score scroll up at 0.7 per second, with credits capped
				// at y = 7.5 and the score uncapped.
				creditsObject.position.y += 0.7f * GreenTime.dt;
				if (creditsObject.position.y > 7.5f)
				{
					creditsObject.position.y = 7.5f;
				}
				endScoreObject.position.y += 0.7f * GreenTime.dt;
				return;
			}
			if (wait6 > 0f)
			{
				wait6 -= GreenTime.dt;
				if (wait6 <= 0f)
				{
					wait7 = 15f;
				}
			}
			else if (wait7 > 0f)
			{
				wait7 -= GreenTime.dt;
				// Credits resume scrolling with no cap. When wait7 ends, the level changes once;
				// after that every timer is at or below zero and no branch acts.
				creditsObject.position.y += 0.7f * GreenTime.dt;
				if (wait7 <= 0f)
				{
					GreenController.Get().ChangeLevel(true);
				}
			}
		}
	}
}
