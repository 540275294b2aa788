/*
 * Drives a sword-carrying enemy that either patrols 1.5 units left and right of its spawn x or, as
 * a guard, follows the player once the target's y exceeds 22. UpdateGreenObject chooses
 * moveLeft/moveRight and facing, and MoveUnit applies them once waitMove runs out. ActionUnit
 * decides blocking, attacking and jumping, then UpdateAttack animates the sword. swordAttack is
 * the sword state: -1 idle, 0 blocking, and 1–3 a swing in progress. CheckSwordHit, SwordHit,
 * SwordBlocked and MissleHit settle hits between units.
 */
using UnityEngine;

public class UnitYellow : GreenUnit 
{
	bool moveRight;
	bool moveLeft;
	float waitMove;
	float collisionTime;
	float xpos;
	float attackWait;

	public override void InitGreenObject()
	{
		base.InitGreenObject();
		enemy = true;

		radius = UnitUtils.PLAYER_RADIUS;
		greenTarget = GreenLevelData.Get().greenPlayer;
		jumpMag = 7f * UnitUtils.JUMP_MUL;
		maxSpeed = 2f * UnitUtils.SPEED_MUL;
		greenWeapon = GreenWeapon.SWORD;
		greenSmile = GreenSmile.YELLOW_COOL;
		moveLeft = true;
		xpos = position.x;
		// -1 marks the sword as idle, so UpdateAttack starts from the ready pose.
		swordAttack = -1;
	}

	float jumpWait = 2f;
	public override void UpdateGreenObject()
	{
		base.UpdateGreenObject();
		
		if(IsPresent())
		{
			if(waitMove > 0)
			{
				waitMove -= GreenTime.dt;
			}
			
			if(greenTarget != null)
			{
                            // A guard always faces the target and stands still. Only when the
                            // target is above y 22 does it step toward it, and only when they are
                            // more than the target's radius plus 1.5 of its own radii apart
                            // horizontally.
                            if (trait2 == GreenTrait2.YELLOW_GUARD)
                            {
                                TrackTarget();
                                moveLeft = false;
                                moveRight = false;

                                if (onTheEdge)
                                {
                                    ResetMove();
                                }

                                if (greenTarget.position.y > 22)
                                {
                                    if (greenTarget.position.x + greenTarget.radius < position.x - 1.5f * radius)
                                    {
                                        moveLeft = true;
                                    }
                                    else if (greenTarget.position.x - greenTarget.radius > position.x + 1.5f * radius)
                                    {
                                        moveRight = true;
                                    }
                                }
                            }
                            else
                            {
                                // Within four player radii vertically, the unit faces the target
                                // and pauses for 2 s. Otherwise it turns around after straying 1.5
                                // units from its spawn x, also pausing for 2 s.
                                if (Mathf.Abs(greenTarget.position.y - position.y) < 4 * UnitUtils.PLAYER_RADIUS)
                                {
                                    TrackTarget();

                                    if (onTheEdge)
                                    {
                                        ResetMove();
                                    }

                                    waitMove = 2f;
                                }
                                else if(moveLeft && position.x < xpos - 1.5f)
                                {
                                    waitMove = 2f;
                                    if (onTheEdge)
                                    {
                                        ResetMove();
                                    }

                                    moveRight = true;
                                    moveLeft = false;
                                }
                                else if(moveRight && position.x > xpos + 1.5f)
                                {
                                    waitMove = 2f;
                                    if (onTheEdge)
                                    {
                                        ResetMove();
                                    }
                                    
                                    moveRight = false;
                                    moveLeft = true;
                                }
                            }
			}
		}
	}
	
	public override void MoveUnit()
	{
            // Only the x velocity and the two facings are set here, and nothing is set while
            // waitMove is positive.
            if (IsPresent() && waitMove <= 0)
		{
                    if (moveLeft)
                    {
                        moveVector.x = -maxSpeed;
                        swordSide = -1;
                        moveSide = -1;
                    }
                    else if (moveRight)
                    {
                        moveVector.x = maxSpeed;
                        swordSide = 1;
                        moveSide = 1;
                    }
                }
	}
	
	public override void ActionUnit()
	{
		if(IsPresent())
		{
			if(Mathf.Abs(greenTarget.position.y - position.y) < 4 * UnitUtils.PLAYER_RADIUS)
			{
				// When close on both axes and the cooldown is over, ordinary variants block with
				// 2-in-5 odds and wait 1 s, otherwise they attack. When only vertically close, the
				// unit holds a block and lets the cooldown run down.
				if(Mathf.Abs(greenTarget.position.x - position.x) < 4 * UnitUtils.PLAYER_RADIUS && attackWait <= 0)
				{
                                    if (trait2 != GreenTrait2.JUMPER && trait2 != GreenTrait2.YELLOW_GUARD && Random.Range(0, 5) < 2)
                                    {
                                        attackWait = 1;
                                        blockFlag = true;
                                    }
                                    else
                                    {
                                        attackFlag = true;
                                        blockFlag = false;
                                    }
				}
				else
				{
					blockFlag = true;
					attackFlag = false;
					if(attackWait > 0f)
					{
						attackWait -= GreenTime.dt;
					}
				}
			}
            else if(waitMove <= 0)
			{
                            blockFlag = false;
                            attackFlag = false;
			}
            if (trait2 == GreenTrait2.YELLOW_GUARD)
            {
                if (greenTarget.position.y > 22)
                {
                    jumpWait -= GreenTime.dt;
                    // The guard jumps from an edge when the target is more than two player radii
                    // higher, or every 2 s, whichever comes first.
                    if (onTheEdge && (greenTarget.position.y - position.y > 2 * UnitUtils.PLAYER_RADIUS || jumpWait <= 0))
                    {
                        jumpVector = jumpMag * Vector3.up;
                        jumpWait = 2;
                    }
                }
            }
            else if (trait2 == GreenTrait2.JUMPER && onTheEdge && greenTarget.position.y - position.y > 2 * UnitUtils.PLAYER_RADIUS)
            {
                jumpVector = jumpMag * Vector3.up;
            }
			UpdateAttack();
		}
	}

	public void UpdateAttack()
	{
		if(greenWeapon == GreenWeapon.SWORD)
		{
			// A swing advances attackIv at 8 per second, so it completes in about 1/8 s. The hit
			// is tested on the frame after attackIv reaches 1, and then a 1 s cooldown starts.
			if(swordAttack > 0)
			{
				if(attackIv >= 1f)
				{
					swordAttack = -1;
					attackWait = 1f;
					attackFlag = false;
					CheckSwordHit();
				}	
				else
				{
					attackIv += 8f * GreenTime.dt;
					if(attackIv >= 1f)
					{
						attackIv = 1f;
					}
					
					weaponPos = UnitUtils.GetSwordPos(swordAttack, attackIv);
					weaponRot = UnitUtils.GetSwordRot(swordAttack, attackIv);
				}
			}
			else if(swordAttack == 0)
			{
				// While blocking, clearing blockFlag returns the sword to idle. A block that was
				// struck holds until attackIv decays from 1 to 0, which takes about one second.
				if(!blockFlag && !attackBlocked)
				{
					swordAttack = -1;
				}
				else if(attackBlocked)
				{
					attackIv -= GreenTime.dt;
					
					if(attackIv <= 0)
					{
						attackBlocked = false;
					}
				}
				else
				{
					// Every 0.1 s the held sword drifts by small random steps, clamped to ±0.1 in
					// x and y and ±10 degrees of tilt.
					weaponWaitTime -= GreenTime.dt;
					if(weaponWaitTime <= 0)
					{
						weaponWaitTime = 0.1f;
						floatPos.x += Random.Range(-0.01f, 0.01f);
						floatPos.y += Random.Range(-0.01f, 0.01f);
						
						floatPos.x = Mathf.Max(floatPos.x, -0.1f);
						floatPos.x = Mathf.Min(floatPos.x, 0.1f);
						floatPos.y = Mathf.Max(floatPos.y, -0.1f);
						floatPos.y = Mathf.Min(floatPos.y, 0.1f);
						
						floatRot.z += Random.Range(-1f, 1f);
						floatRot.z = Mathf.Max(floatRot.z, -10f);
						floatRot.z = Mathf.Min(floatRot.z, 10f);
					}
	
					weaponPos = new Vector3(0.3f, 0.2f, -0.1f) + floatPos;
					weaponRot = Quaternion.Euler(0f, 0f, 180 + floatRot.z);
				}
			}
                        // This is a separate if, not an else, so a block that ends just above goes
                        // straight into idle handling in the same frame.
                        if(swordAttack == -1)
			{
				if(swordBlocked)
				{
					// After being blocked, the idle pose is frozen until attackWait, which
					// SwordBlocked sets to 2, runs out.
					attackWait -= GreenTime.dt;
					if(attackWait <= 0)
					{
						swordBlocked = false;
					}	
				}
				else
				{
					weaponWaitTime -= GreenTime.dt;
					if(weaponWaitTime <= 0)
					{
						weaponWaitTime = 0.1f;
						floatPos.x += Random.Range(-0.01f, 0.01f);
						floatPos.y += Random.Range(-0.01f, 0.01f);
						
						floatPos.x = Mathf.Max(floatPos.x, -0.1f);
						floatPos.x = Mathf.Min(floatPos.x, 0.1f);
						floatPos.y = Mathf.Max(floatPos.y, -0.1f);
						floatPos.y = Mathf.Min(floatPos.y, 0.1f);
						
						floatRot.z += Random.Range(-1f, 1f);
						floatRot.z = Mathf.Max(floatRot.z, -10f);
						floatRot.z = Mathf.Min(floatRot.z, 10f);
					}
					
					weaponPos = new Vector3(0.3f, -0.05f, -0.1f) + floatPos;
					weaponRot = Quaternion.Euler(floatRot);
					
					if(blockFlag)
					{
						swordAttack = 0;
						weaponPos = new Vector3(0.2f, 0.2f, -0.1f);
						weaponRot = Quaternion.Euler(0f, 0f, 180f);
					}
					else if(attackFlag)
					{
						// Picks swing 1, 2 or 3, since the upper bound is excluded. The sound is
						// offset from SWORD_SWING_1 by the swing number minus one.
						swordAttack = Random.Range(1, 4);
						Sounds.PlaySound(SoundsEnum.SWORD_SWING_1 + (swordAttack - 1));
						attackIv = 0;
						weaponPos = UnitUtils.GetSwordPos(swordAttack, attackIv);
						weaponRot = UnitUtils.GetSwordRot(swordAttack, attackIv);
					}
				}
			}
		}
	}

	void CheckSwordHit()
	{
		foreach(GreenUnit gUnit in GreenLevelData.Get().greenUnits)
		{
			if(gUnit.IsPresent() && gUnit != this)
			{
				// The hit point is two radii in front on the facing side, compared in the XY plane
				// only. For example, radius 0.34 facing right tests a point 0.68 units to the
				// right.
				Vector3 swordPos = position + new Vector3(swordSide * 2 * radius, 0, 0);
				Vector3 target = gUnit.position;
				
				swordPos.z = 0;
				target.z = 0;
				
				if((swordPos - target).magnitude < gUnit.radius + radius)
				{
					gUnit.SwordHit(this);										
				}
			}
		}
	}
	
	public override void SwordHit (GreenUnit gUnit)
	{
		// A hit is parried only while blocking and facing the attacker. A hit from behind, or
		// while not blocking, drops this unit.
		if(swordAttack == 0)
		{
			if(swordSide == 1)
			{
				if(gUnit.position.x > position.x)
				{
					gUnit.SwordBlocked(this);
					float rotZ = Random.Range(-10f, 10f);
					weaponPos = new Vector3(0.3f, 0.2f, -0.1f);
					weaponRot = Quaternion.Euler(0f, 0f, 180 + rotZ);
					attackBlocked = true;
					attackIv = 1f;
				}
				else
				{
					DropUnit();
				}
			}
			else
			{
				if(gUnit.position.x < position.x)
				{
					gUnit.SwordBlocked(this);
					float rotZ = Random.Range(-10f, 10f);
					weaponPos = new Vector3(0.3f, 0.2f, -0.1f);
					weaponRot = Quaternion.Euler(0f, 0f, 180 + rotZ);
					attackBlocked = true;
					attackIv = 1f;
				}
				else
				{
					DropUnit();
				}
			}
		}
		else
		{
			DropUnit();
		}
	}

	public override bool MissleHit(GreenMissle gMissle)
	{
		if(blockFlag)
		{
			if(swordSide == 1)
			{
				// A missile is reflected only while blocking, facing it, and when it travels
				// horizontally toward the unit; facing right needs a negative x. The return value
				// reports whether the missile hit.
				if(gMissle.moveVector.x < 0 && GreenEdge.GetEdgeType(gMissle.moveVector) == GreenEdge.EdgeType.H)
				{
					BlockMissle(gMissle);
					return false;
				}
				else
				{
					DropUnit();
					return true;
				}
			}
			else
			{
				if(gMissle.moveVector.x > 0 && GreenEdge.GetEdgeType(gMissle.moveVector) == GreenEdge.EdgeType.H)
				{
					BlockMissle(gMissle);
					return false;
				}
				else
				{
					DropUnit();
					return true;
				}
			}
		}
		else
		{
			DropUnit();
			return true;
		}
	}
	
	public override void SwordBlocked(GreenUnit gUnit)
	{
		swordBlocked = true;
		attackWait = 2;
		weaponPos = new Vector3(0.3f, 0, -0.1f);
		weaponRot = Quaternion.Euler(new Vector3(0, 0, 120f));
		Sounds.PlaySound(SoundsEnum.SWORD_BLOCK);
	}
	
	void BlockMissle(GreenMissle gMissle)
	{
		float rotZ = Random.Range(-10f, 10f);
		weaponPos = new Vector3(0.3f, 0.2f, -0.1f);
		weaponRot = Quaternion.Euler(0f, 0f, 180 + rotZ);
		attackBlocked = true;
		attackIv = 1f;
		
		// The reflection direction is the sword's up axis after its random ±10 degree tilt.
		gMissle.ReflectMissle(this, weaponRot * Vector3.up);

	}

	public override void GreenContact(GreenObject greenObj)
	{
            base.GreenContact(greenObj);

            if (greenObj.trait == GreenTrait.PLAYER && enemy)
            {
                // The player is dropped only after more than one second of contact. collisionTime
                // only grows here, so contact time adds up across separate touches.
                if (collisionTime > 1)
                {
                    UnitPlayer uPlayer = greenObj as UnitPlayer;
                    uPlayer.DropUnit();
                }
                else
                {
                    collisionTime += GreenTime.dt;
                }
            }
	}

        private void TrackTarget()
        {
            if (greenTarget.position.x < position.x)
            {
                swordSide = -1;
            }
            else
            {
                swordSide = 1;
            }
        }

        public override void DropUnit()
        {
            base.DropUnit();

            greenSmile = GreenSmile.YELLOW_GONE;
            Sounds.PlaySound(SoundsEnum.FALLENEMY);

            // The YELLOW_FIRST variant reveals the first LASER_SWORD object it finds, places it at
            // an offset from where this unit fell, and loses its own sword.
            if (trait2 == GreenTrait2.YELLOW_FIRST)
            {
                for(int i = 0; i < GreenLevelData.Get().greenObjects.Count; i++)
                {
                    if(GreenLevelData.Get().greenObjects[i].trait == GreenTrait.LASER_SWORD)
                    {
                        GreenLaserSword gSword = GreenLevelData.Get().greenObjects[i] as GreenLaserSword;
                        gSword.visible = true;
                        gSword.position = position + new Vector3(1.5f, 0.5f, 0);
                        gSword.startPos = gSword.position;
                        break;
                    }
                }

                greenWeapon = GreenWeapon.NONE;
            }
        }
}
