/*
 * Drives a spike unit that slides back and forth along its own facing axis from a fixed start
 * point, with no gravity. UpdateGreenObject chooses a target extension, moveIv, from how far the
 * target is from that axis. MoveUnit eases currentIv toward it and places the unit at startPos
 * plus 0.7 × currentIv along mVec. Touching the player drops the player. Being dropped retracts
 * the spike for three seconds rather than removing it.
 */
using UnityEngine;

public class UnitSpiker : GreenUnit
{
	Vector3 startPos;
	float moveIv;
	float currentIv;
	float hitWait;
	Vector3 mVec;
        Vector2 nPVec;

	public override void InitGreenObject()
	{
		base.InitGreenObject();

		radius = UnitUtils.SPIKER_RADIUS;
		maxSpeed = 4f * UnitUtils.SPEED_MUL;
		useGrav = false;
		enemy = true;
		startPos = position;
		// mVec is the facing direction. nPVec is its perpendicular and measures how far off the
		// movement line a target is.
		mVec = rotation * Vector3.up;
                nPVec = new Vector2(mVec.y, -mVec.x).normalized;
	}
        int updateCounter = 10;

	public override void UpdateGreenObject()
	{
		base.UpdateGreenObject();

		// The player's distance is checked only every 10 updates. Once greenTarget is set, nothing
		// here clears it.
		if(greenTarget == null && enemy)
		{
                    updateCounter--;
                    if (updateCounter <= 0)
                    {
                        if ((GreenLevelData.Get().greenPlayer.position - position).magnitude < UnitUtils.PLAYER_RADIUS * 11)
                        {
                            greenTarget = GreenLevelData.Get().greenPlayer;
                        }
                        updateCounter = 10;
                    }
		}

		if(active)
		{
			if(greenTarget != null && greenTarget.active)
			{
				Vector2 dVec = greenTarget.position - position;
                                float mag = dVec.magnitude;
                                // nDist is the target's perpendicular distance from the spike's
                                // line, minus the radius. moveIv becomes 1 - nDist clamped to
                                // 0..1, so an nDist of 0.25 gives an extension of 0.75.
                                float nDist = Mathf.Abs(nPVec.x * dVec.x + nPVec.y * dVec.y) - radius;
				if(mag < 7f * UnitUtils.PLAYER_RADIUS)
				{
					moveIv = 1f - nDist;
					if(moveIv < 0)
					{
						moveIv = 0;
					}
					
					if(moveIv > 1)
					{
						moveIv = 1;
					}
				}
				else
				{
					moveIv = 0;
				}
			}
			
			// While hitWait counts down, the goal is -1.5, which pulls the spike behind its start
			// point.
			if(hitWait > 0)
			{
				hitWait -= GreenTime.dt;
				moveIv = -1.5f;
			}
		}
	}

	public override void MoveUnit()
	{
            base.MoveUnit();

            if (active)
            {
                if (moveIv > currentIv)
                {
                    currentIv += 2f * GreenTime.dt;
                    if (currentIv > moveIv)
                    {
                        currentIv = moveIv;
                    }
                }
                else
                {
                    // During hitWait the spike retracts at 7 per second instead of 2. Both
                    // branches clamp, so currentIv never overshoots moveIv.
                    currentIv -= (hitWait > 0 ? 7f : 2f) * GreenTime.dt;
                    if (currentIv < moveIv)
                    {
                        currentIv = moveIv;
                    }
                }

                position = startPos + 0.7f * currentIv * mVec;
            }
	}

	public override void GreenCollision(GreenObject greenObj)
	{
		base.GreenCollision(greenObj);
	}

	public override void GreenContact(GreenObject greenObj)
	{
		base.GreenContact(greenObj);

		if(greenObj.trait == GreenTrait.PLAYER && enemy)
		{
			UnitPlayer uPlayer = greenObj as UnitPlayer;
			uPlayer.DropUnit();
		}
	}

        public override void UpdateRotation()
        {
        }

	public override void DropUnit()
	{
            hitWait = 3f;
            Sounds.PlaySound(SoundsEnum.SPIKER_HIDE);
        }
}
