/*
 * Drives a ground enemy that acts once the player is within 11 player radii, checked every 10
 * frames. It then hops and dashes toward the player while standing on an edge. UpdateGreenObject
 * only sets the jump, moveLeft and moveRight intent flags, which MoveUnit consumes. A dash's speed
 * floor falls from full to zero over one second through UpdateMoveIv. A jump ends the dash and
 * restarts the 2 s jumpWait. The SPIKED variant jumps higher and whenever the cooldown allows, and
 * cannot be stomped.
 */
using UnityEngine;

public class UnitLion : GreenUnit
{
    private int updateCounter = 10;

    /// <summary>
    /// Jump cooldown in seconds. Starting at 2 makes a newly spawned unit wait before its first
    /// jump.
    /// </summary>
    public float jumpWait = 2f;

    public bool moveRight;
    public bool moveLeft;
    public bool jump;

    /// <summary>
    /// Seconds into the current dash; UpdateMoveIv ends the dash at 1.
    /// </summary>
    public float moveTimeIv;
    /// <summary>
    /// Dash strength, equal to 1 - moveTimeIv and so falling linearly to 0.
    /// </summary>
    private float moveMoveMag;

    public override void InitGreenObject()
    {
        base.InitGreenObject();

        radius = UnitUtils.LION_RADIUS;
        enemy = true;
        jumpMag = 7f * UnitUtils.JUMP_MUL;
        maxSpeed = 4f * UnitUtils.SPEED_MUL;

        if(trait2 == GreenTrait2.SPIKED)
        {
            jumpMag = 9f * UnitUtils.JUMP_MUL;
        }
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();

        if (jumpWait > 0f)
        {
            jumpWait -= GreenTime.dt;
        }

        if (greenTarget == null)
        {
            if (enemy)
            {
                updateCounter--;
                if (updateCounter <= 0)
                {
                    if ((GreenLevelData.Get().greenPlayer.position - position).magnitude < UnitUtils.PLAYER_RADIUS*11f)
                    {
                        greenTarget = GreenLevelData.Get().greenPlayer;
                    }
                    updateCounter = 10;
                }
            }
        }

        if(enemy)
        {
            // Decisions are made only while on an edge whose horizontal direction is not NONE.
            if(onTheEdge)
            {
                if(horizontalEdgeDir!=GreenEdge.EdgeDirection.NONE)
                {
                    if(greenTarget!=null)
                    {
                        //Jump
                        if(trait2 == GreenTrait2.SPIKED)
                        {
                            if(jumpWait <= 0f)
                            {
                                jump = true;
                            }
                        }else
                        {
                            // Non-spiked units jump only when the player is more than four radii
                            // above or below.
                            if (Mathf.Abs(greenTarget.position.y - position.y) > 4f * UnitUtils.PLAYER_RADIUS && jumpWait <= 0f)
                            {
                                jump = true;
                            }
                        }
                        
                        //Move X
                        if(Mathf.Abs(greenTarget.position.x-position.x)>= 2f * UnitUtils.PLAYER_RADIUS)
                        {
                            if(greenTarget.position.x > position.x)
                            {
                                if(!moveRight&&!moveLeft)
                                {
                                    MoveRight();
                                }
                            }else
                            {
                                if(!moveRight && !moveLeft)
                                {
                                    MoveLeft();
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    public override void MoveUnit()
    {
        base.MoveUnit();

        if(active)
        {
            if (enemy)
            {
                if (onTheEdge)
                {
                    if (horizontalEdgeDir != GreenEdge.EdgeDirection.NONE)
                    {
                        if (moveRight)
                        {
                            // UpdateMoveIv runs first so moveMoveMag is current; it may also end
                            // the dash, leaving a floor of 0. After ResetMove, x is raised to at
                            // least maxSpeed·moveMoveMag; for example, 0.25 s in, the floor is
                            // 0.75·maxSpeed.
                            UpdateMoveIv();
                            ResetMove();
                            
                            float moveStop = 1f * maxSpeed * moveMoveMag;
                            if(moveVector.x< moveStop)
                            {
                                moveVector.x = moveStop;
                            }

                            MoveTowardsEedge();
                            moveSide = 1;
                        }else if(moveLeft)
                        {
                            UpdateMoveIv();
                            ResetMove();
                            // Mirrors the right case: x is capped at no more than
                            // -maxSpeed·moveMoveMag.
                            float moveStop = -1f * maxSpeed * moveMoveMag;
                            if (moveVector.x >moveStop)
                            {
                                moveVector.x = moveStop;
                            }
                            MoveTowardsEedge();
                            moveSide = -1;
                        }

                        if (jump)
                        {
                            // The jump applies after the dash step in the same frame, then
                            // ClearMove ends the dash.
                            jumpVector = jumpMag*Vector3.up;
                            jumpWait = 2f;
                            jump = false;

                            ClearMove();
                        }
                    }
                }
            }
        }
    }

    public void MoveTowardsEedge()
    {
        if (moveLeft || moveRight)
        {
            if (horizontalEdgeDir == GreenEdge.EdgeDirection.N)
            {
                // While dashing on an edge of direction N, a downward component of 0.1·maxSpeed is
                // set.
                moveVector.y = -0.1f * maxSpeed;
            }
        }
    }

    public void MoveRight()
    {
        moveRight = true;
        moveLeft = false;

        moveTimeIv = 0f;
    }

    public void MoveLeft()
    {
        moveLeft = true;
        moveRight = false;

        moveTimeIv = 0f;
    }

    public void ClearMove()
    {
        moveLeft = false;
        moveRight = false;
    }

    public void UpdateMoveIv()
    {
        moveMoveMag = 0f;

        moveTimeIv += GreenTime.dt;
        if (moveTimeIv < 1f)
        {
            moveMoveMag = 1f - moveTimeIv;
        }
        else
        {
            // From 1 s on, the strength stays 0 and the dash flags clear.
            ClearMove();
        }
    }

    public override void GreenCollision(GreenObject greenObj)
    {
        base.GreenCollision(greenObj);
    }

    public override void GreenContact(GreenObject greenObj)
    {
        base.GreenContact(greenObj);

        if (greenObj.trait == GreenTrait.PLAYER && enemy)
        {
            UnitPlayer player = greenObj as UnitPlayer;
            // Stomp rule: a non-SPIKED unit drops only if the player is attacking with the sword,
            // is above, and is horizontally within 0.9 of their summed radii (radii 0.5 and 0.6
            // give 0.99). If the sword test passes but the position test fails, nothing happens;
            // otherwise the player drops.
            if (trait2 != GreenTrait2.SPIKED && player.attackFlag && player.greenWeapon==GreenWeapon.SWORD)
            {
                if (player.position.y > position.y)
                {
                    if(Mathf.Abs(player.position.x-position.x)<0.9f*(player.radius+radius))
                    {
                        DropUnit();
                    }
                }
            }else
            {
                player.DropUnit();
            }
        }
    }

    public override void UpdateRotation()
    {
        if (active)
        {
            // slideHorizonV is used whenever horizontalEdgeDir is not N. Otherwise a vertical edge
            // uses slideVectorN, and with neither the unit is upright.
            if (horizontalEdgeDir != GreenEdge.EdgeDirection.N)
            {
                rotationTarget = GreenLogics.GetSlideQuaternion(slideHorizonV);
            }
            else if (verticalEdgeDir != GreenEdge.EdgeDirection.N)
            {
                rotationTarget = GreenLogics.GetSlideQuaternion(slideVectorN);
            }
            else
            {
                rotationTarget = Quaternion.identity;
            }
        }
        else
        {
            rotationTarget *= Quaternion.Euler(0f, 0f, -200f * GreenTime.dt);
        }
        // Copies rotationTarget directly; the base UpdateRotation is not called.
        rotation = rotationTarget;

    }

    public override void DropUnit()
    {
        base.DropUnit();
        Sounds.PlaySound(SoundsEnum.FALLENEMY);
    }


}
