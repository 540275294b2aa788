/*
 * Drives a small unit that clings to edges, crawls along them toward the player and latches onto
 * the player on contact. trait chooses enemy or non-enemy, and trait2 chooses the starting
 * moveVector; the dropper variant can also be shaken loose. UpdateGreenObject makes the decisions:
 * target search, crawl direction, edge drop and random idle moves. MoveUnit turns
 * moveLeft/moveRight into velocity shaped by UpdateMoveIv's pulse, and UpdateRotation aligns the
 * body to the surface and adds shake or spin. An enemy is dropped by a sword swing from above;
 * other player contact sets onTarget, after which it follows and paralyses the player.
 */
using UnityEngine;

public class UnitSucker : GreenUnit 
{
	public bool moveRight;
	public bool moveLeft;
	public float moveTimeIv;
	public float dropTimeIv;
	public float squeeze;
        float moveMoveMag = 0;

        public bool onTarget;

        /// <summary>
        /// Seconds between random idle choices, used once the initial waitActionTime of 2 s has run
        /// out.
        /// </summary>
        public static float WAIT_FOR_ACTION = 4f;
        /// <summary>
        /// True while the unit squeezes before letting go of an edge. It is set only on an
        /// S-direction edge with the target below and within one player radius horizontally.
        /// </summary>
        public bool edgeDrop;

	public bool enableShake;
	public int dropShake;
	public float shakeIv;

	public override void InitGreenObject()
	{
		base.InitGreenObject();

                radius = 0.85f * UnitUtils.PLAYER_RADIUS;

                if (trait == GreenTrait.ALIEN_SUCKER)
                {
                    enemy = false;
                    greenTarget = GreenLevelData.Get().greenPlayer;
                }
                else if (trait == GreenTrait.ALIEN_SUCKER_ENEMY)
                {
                    enemy = true;
                }

                if (trait2 == GreenTrait2.STICK_LEFT)
               {
                    moveVector = Vector3.left;
                }
                else if (trait2 == GreenTrait2.STICK_RIGHT)
                {
                    moveVector = Vector3.right;
                }
                else if (trait2 == GreenTrait2.STICK_UP)
                {
                    moveVector = 5f * Vector3.up;
                }
				else if (trait2 == GreenTrait2.ALIEN_DROPPER)
				{
					moveVector = 10f * Vector3.up;
					enableShake = true;
				}
	}

        int updateCounter = 10;
        float waitActionTime = 2f;

	public override void UpdateGreenObject()
	{
            base.UpdateGreenObject();

            // stick follows onTheEdge. Leaving an edge clears it, and being on one sets it and
            // turns gravity off.
            if (stick && !onTheEdge)
            {
                stick = false;
            }
            else if(onTheEdge)
            {
                stick = true;
                useGrav = false;
            }

            if (!onTarget)
            {
                if (enemy)
                {
                    // Every 10 updates an enemy targets the player if the player is within 14
                    // player radii, and clears its target otherwise.
                    updateCounter--;
                    if (updateCounter <= 0)
                    {
                        if ((GreenLevelData.Get().greenPlayer.position - position).magnitude < UnitUtils.PLAYER_RADIUS * 14)
                        {
                            greenTarget = GreenLevelData.Get().greenPlayer;
                        }
                        else
                        {
                            greenTarget = null;
                        }
                        updateCounter = 10;
                    }
                }

                if (enemy && onTheEdge && horizontalEdgeDir != GreenEdge.EdgeDirection.NONE)
                {
                    if (edgeDrop)
                    {
                        // dropTimeIv rises at 1 per second, so the squeeze lasts one second before
                        // gravity is switched on and the unit falls.
                        dropTimeIv += 1f * GreenTime.dt;
                        if (dropTimeIv >= 1f)
                        {
                            edgeDrop = false;
                            squeeze = 0;
                            useGrav = true;
                        }
                        else
                        {
                            squeeze = dropTimeIv;
                        }
                    }
                    else if (greenTarget != null)
                    {
                        // If the drop conditions fail, the unit crawls toward the target's side. A
                        // move restarts only when it is not already heading that way, so
                        // moveTimeIv is not reset every frame.
                        if (horizontalEdgeDir == GreenEdge.EdgeDirection.S && greenTarget.position.y < position.y && Mathf.Abs(greenTarget.position.x - position.x) < UnitUtils.PLAYER_RADIUS)
                        {
                            ClearMove();
                            ResetMove();
                            edgeDrop = true;
                            dropTimeIv = 0;
                        }
                        else if (greenTarget.position.x > position.x)
                        {
                            if (!moveRight)
                            {
                                MoveRight();
                            }
                        }
                        else
                        {
                            if (!moveLeft)
                            {
                                MoveLeft();
                            }
                        }
                    }
                    else if (waitActionTime > 0)
                    {
                        waitActionTime -= GreenTime.dt;
                        if (waitActionTime <= 0)
                        {
                            // The integer Random.Range excludes the upper bound, so mType is 0, 1
                            // or 2 with equal odds: stop, right or left.
                            int mType = UnityEngine.Random.Range(0, 3);
                            if (mType == 1)
                            {
                                MoveRight();
                            }
                            else if (mType == 2)
                            {
                                MoveLeft();
                            }
                            else
                            {
                                ClearMove();
                            }

                            waitActionTime = WAIT_FOR_ACTION;
                        }
                    }
                }
            }
	}


        public override void MoveUnit()
	{
            base.MoveUnit();

            if (onTarget)
            {
                // Once latched, the unit eases toward the target's position offset by
                // Vector3.back, at a rate of 4 × dt per frame, and stops squeezing.
                position = Vector3.Lerp(position, greenTarget.position + Vector3.back, 4f * GreenTime.dt);
                squeeze = 0;
            }
            else
            {
                if (active && enemy && onTheEdge && horizontalEdgeDir != GreenEdge.EdgeDirection.NONE)
                {
                    if (moveRight)
                    {
                        UpdateMoveIv();
                        ResetMove();
                        // The horizontal speed is floored at 10% of maxSpeed scaled by the pulse
                        // moveMoveMag, so the floor pulses with the crawl. For example, maxSpeed 4
                        // and moveMoveMag 0.5 give at least 0.2.
                        float minMove = 0.1f * maxSpeed * moveMoveMag;
                        if (moveVector.x < minMove)
                        {
                            moveVector.x = minMove;
                        }

                        MoveTowardsEedge();
                        moveSide = 1;
                    }
                    else if (moveLeft)
                    {
                        UpdateMoveIv();
                        ResetMove();
                        float minMove = -0.1f * maxSpeed * moveMoveMag;
                        if (moveVector.x > minMove)
                        {
                            moveVector.x = minMove;
                        }

                        MoveTowardsEedge();
                        moveSide = -1;

                    }
                }
            }
	}

        public void MoveTowardsEedge()
        {
            if (moveLeft || moveRight)
            {
                //the sucker should be forced to the ground
                if (horizontalEdgeDir == GreenEdge.EdgeDirection.N)
                {
                    moveVector.y = -0.1f * maxSpeed;
                }
            }
        }

        public void MoveRight()
        {
            // A move starts only when toEdgeEnd exceeds 1 or the unit is on a vertical edge.
            // Otherwise the request is ignored and the current flags stay.
            if (toEdgeEnd > 1 || verticalEdgeDir != GreenEdge.EdgeDirection.NONE)
            {
                moveRight = true;
                moveLeft = false;
                moveTimeIv = 0;
            }
        }

        public void MoveLeft()
        {
            if (toEdgeStart > 1 || verticalEdgeDir != GreenEdge.EdgeDirection.NONE)
            {
                moveLeft = true;
                moveRight = false;
                moveTimeIv = 0;
            }
        }

        public void ClearMove()
        {
            moveLeft = false;
            moveRight = false;
            squeeze = 0;
        }

        /// <summary>
        /// Over two seconds, squeeze rises 0→1→0 and moveMoveMag falls 1→0 twice. For example,
        /// t=0.5 and t=1.5 both give squeeze 0.5 and magnitude 0.5. At 2 s ClearMove ends the move.
        /// </summary>
        public void UpdateMoveIv()
        {
            moveMoveMag = 0;
            moveTimeIv += GreenTime.dt;
            squeeze = 1f - Mathf.Abs(1f - moveTimeIv);
            if (moveTimeIv < 1f)
            {
                moveMoveMag = 1f - moveTimeIv;
            }
            else if (moveTimeIv < 2f)
            {
                moveMoveMag = 2f - moveTimeIv;
            }
            else
            {
                ClearMove();
            }
        }

	public override void GreenCollision(GreenObject greenObj)
	{
            base.GreenCollision(greenObj);

            // The first collision after falling re-attaches the unit: gravity goes off, any
            // pending edge drop is cancelled and movement is reset.
            if (!stick)
            {
                stick = true;
                useGrav = false;
                edgeDrop = false;
                ResetMove();
            }
	}

	public override void GreenContact(GreenObject greenObj)
	{
            base.GreenContact(greenObj);

            if (greenObj.trait == GreenTrait.PLAYER && enemy)
            {
                UnitPlayer uPlayer = greenObj as UnitPlayer;

					// A sword attack dislodges the unit only when the player is above it and
					// horizontally within 90% of their combined radii; a sword attack from
					// elsewhere does nothing. Any contact without an attacking sword latches the
					// unit on.
					if(uPlayer.attackFlag && uPlayer.greenWeapon == GreenWeapon.SWORD)
					{
						if(uPlayer.position.y > position.y && Mathf.Abs(uPlayer.position.x - position.x) < 0.9f*(uPlayer.radius + radius))
						{
							DropUnit();
						}
					}
					else
					{
                        onTarget = true;
		                greenTarget = uPlayer;
		                ClearMove();
		                ResetMove();
		                uPlayer.ParaliseUnit();
					}
				}
	}

	public override void UpdateRotation ()
	{
		if(active)
		{
			if(horizontalEdgeDir != GreenEdge.EdgeDirection.NONE)
			{
				rotationTarget = GreenLogics.GetSlideQuaternion(slideHorizonV);
			}
			else if(verticalEdgeDir != GreenEdge.EdgeDirection.NONE)
			{
				rotationTarget = GreenLogics.GetSlideQuaternion(slideVectorN);
			}
			else
			{
				rotationTarget = Quaternion.identity;
			}

			// shakeIv runs from 0 to 1 in a quarter second, tilting the body through one full sine
			// wave of ±10 degrees. ShakeUnit resets shakeIv to replay the wobble.
			if(dropShake > 0)
			{
				if(shakeIv < 1)
				{
					shakeIv +=  4f * GreenTime.dt;
					if(shakeIv > 1)
					{
						shakeIv = 1;
					}
				}
				rotationTarget =  rotationTarget * Quaternion.Euler(0f, 0f, 10f * Mathf.Sin(6.28f * shakeIv));
			}
		}
		else
		{
			// When inactive, the unit keeps spinning at 200 degrees per second.
			rotationTarget = rotationTarget * Quaternion.Euler(0f, 0f, -200f * GreenTime.dt);
		}
		rotation = rotationTarget;
	}

	public override void DropUnit()
	{
			base.DropUnit();
			Sounds.PlaySound(SoundsEnum.FALLENEMY);
	}

	public void ShakeUnit()
	{
		if(enableShake)
		{
			dropShake++;
			
			// The fourth shake releases the unit by turning gravity on. Shakes 1–3 replay the
			// wobble, and later shakes only increase the count.
			if(dropShake == 4)
			{
				useGrav = true;
				Sounds.PlaySound(SoundsEnum.TREMBLE);
			}
			else if(dropShake < 4)
			{
				shakeIv = 0;
				Sounds.PlaySound(SoundsEnum.TREMBLE);
			}
		}
	}

}
