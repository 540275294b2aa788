/*
 * Drives a surface-bound enemy that aims along chaserRot toward the player and fires missiles. The
 * FIRST_CRAWLER variant locks onto the player below a fixed height. Other variants check the
 * distance every 10 frames and accept the player only on the side their surface normal faces. Each
 * frame the aim is kept within 90° of that normal. MoveUnit makes dashes of about a second toward
 * the target inside fixed bounds for two variants. ActionUnit fires along chaserRot every 0.5 s
 * within CRAWLER_FIRE_RADIUS. Any player contact drops the player, while a missile hit only plays
 * a sound.
 */
using UnityEngine;

public class UnitCrawler : GreenUnit
{
    /// <summary>
    /// Frames left until the next distance check, so the check runs on every 10th update.
    /// </summary>
    private int updateCounter = 10;
    private Vector3 startPos;

    /// <summary>
    /// Seconds into the current dash; MoveUnit ends the dash once this exceeds 1. GetMoveIv gives
    /// it a sign by direction.
    /// </summary>
    public float moveIv;
    /// <summary>
    /// Surface angle in degrees. The aim is kept between startRotDeg and startRotDeg+180.
    /// </summary>
    public float startRotDeg;
    public bool moveLeft;
    public bool moveRight;

    public override void InitGreenObject()
    {
        base.InitGreenObject();

        radius = UnitUtils.CRAWLER_RADIUS;
        maxSpeed = 4f * UnitUtils.SPEED_MUL;
        useGrav = true;
        enemy = true;

        startPos = position;
        // The NO_GRAV variant turns off the gravity enabled just above.
        if (trait2 == GreenTrait2.NO_GRAV)
        {
            useGrav = false;
        }

        // Surface normal: the spawn rotation applied to up, with z dropped by the conversion to
        // Vector2.
        nVec = rotation * Vector3.up;
    }

    private Vector2 nVec;

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();

        if (trait2 == GreenTrait2.FIRST_CRAWLER)
        {
            if (greenTarget == null)
            {
                // FIRST_CRAWLER skips the range test and locks on only after the player drops
                // below y=-24.
                if (GreenLevelData.Get().greenPlayer.position.y < -24f)
                {
                    greenTarget = GreenLevelData.Get().greenPlayer;
                    Sounds.PlaySound(SoundsEnum.CRAWLER_ON);
                }
            }
        }
        else
        {
            if (greenTarget == null)
            {
                if (enemy)
                {
                    updateCounter--;
                    if (updateCounter <= 0)
                    {
                        // Detection range is 14 player radii, or 20 for LONG_RANGE.
                        float dist = 14f * UnitUtils.PLAYER_RADIUS;
                        if (trait2 == GreenTrait2.LONG_RANGE)
                        {
                            dist = 20f * UnitUtils.PLAYER_RADIUS;
                        }
                        if ((GreenLevelData.Get().greenPlayer.position - position).magnitude < dist)
                        {
                            Vector2 dot = GreenLevelData.Get().greenPlayer.position - position;
                            // The dot product with the normal must exceed minus one crawler
                            // radius. For a floor crawler (normal (0,1)), a player 0.5 below gives
                            // -0.5, which is accepted only if CRAWLER_RADIUS exceeds 0.5.
                            if (dot.x * nVec.x + dot.y * nVec.y > -UnitUtils.CRAWLER_RADIUS)
                            {
                                greenTarget = GreenLevelData.Get().greenPlayer;
                                Sounds.PlaySound(SoundsEnum.CRAWLER_ON);
                            }
                        }
                        updateCounter = 10;
                    }
                }
            }
        }

        if (active&&greenTarget!=null)
        {
            Vector3 chaserNormal = greenTarget.position - position;

            float chaserAngle = Mathf.Rad2Deg * Mathf.Atan2(chaserNormal.y, chaserNormal.x);
            // angleCenter is the aim measured from the surface normal (startRotDeg+90). One ±360
            // step brings it into -180..180.
            float angleCenter = chaserAngle - (startRotDeg + 90f);

            if (angleCenter < -180f)
            {
                angleCenter += 360f;
            }
            if (angleCenter > 180f)
            {
                angleCenter -= 360f;
            }

            // Beyond 90° from the normal, the aim snaps to the nearer surface direction. For
            // example, with startRotDeg 0 and the target at -135°, angleCenter is -225, which
            // wraps to 135, so the aim becomes 180.
            if (angleCenter > 0f)
            {
                if (angleCenter > 90f)
                {
                    chaserAngle = startRotDeg + 180f;
                }
            }else if(angleCenter<0f)
            {
                if (angleCenter < -90f)
                {
                    chaserAngle = startRotDeg;
                }
            }

            chaserRot = Quaternion.Euler(0f, 0f, chaserAngle);
        }
    }

    public override void MoveUnit()
    {
        base.MoveUnit();

        if (active)
        {
            // A dash ends once it has run over 1 s, which clears moveVector and both flags. moveIv
            // keeps its value until the next dash resets it.
            if (moveIv > 1f)
            {
                moveVector = Vector3.zero;
                moveLeft = false;
                moveRight = false;
            }

            if (trait2 == GreenTrait2.FIRST_CRAWLER)
            {
                if (greenTarget != null)
                {
                    if (!moveLeft && !moveRight)
                    {
                        // FIRST_CRAWLER dashes left only while x > -21 and right only while x <
                        // -4. SMALL_PATROL uses start x ± 3 instead.
                        if (greenTarget.position.x < position.x && position.x > -21f)
                        {
                            moveLeft = true;
                            moveIv = 0f;
                        }
                        else if (greenTarget.position.x > position.x && position.x < -4f)
                        {
                            moveRight = true;
                            moveIv = 0f;
                        }
                    }
                }
            }else if(trait2 == GreenTrait2.SMALL_PATROL)
            {
                if (greenTarget != null)
                {
                    if (!moveLeft && !moveRight)
                    {
                        if (greenTarget.position.x < position.x && position.x > startPos.x-3f)
                        {
                            moveLeft = true;
                            moveIv = 0f;
                        }
                        else if (greenTarget.position.x > position.x && position.x < startPos.x + 3f)
                        {
                            moveRight = true;
                            moveIv = 0f;
                        }
                    }
                }
            }

            if (moveLeft)
            {
                // Each dash frame adds dt to moveIv, so a dash lasts just over one second.
                moveVector = Vector3.left;
                moveIv += GreenTime.dt;
            }else if(moveRight)
            {
                moveVector = Vector3.right;
                moveIv += GreenTime.dt;
            }
        }
    }

    public override void ActionUnit()
    {
        base.ActionUnit();

        if(greenTarget!=null)
        {
            // attackIv counts down only while the target is within range. Each shot spawns a
            // MISSLE_BIG_RED 0.4 units ahead along chaserRot, moving at speed 5, and resets the
            // delay to 0.5 s.
            if((greenTarget.position-position).magnitude< UnitUtils.CRAWLER_FIRE_RADIUS)
            {
                if(attackIv>0f)
                {
                    attackIv -= GreenTime.dt;
                }

                if(attackIv<=0)
                {
                    Vector3 firePos = new Vector3(0.4f, 0f, 0f);
                    Vector3 pos = position + (chaserRot * firePos);
                    Vector3 vel = (chaserRot * new Vector3(5f, 0f, 0f));
                    GreenLevelData.Get().CreateMissles(this, GreenTrait2.MISSLE_BIG_RED, pos, vel);
                    attackIv = 0.5f;
                }
            }
        }
    }

    public override void GreenCollision(GreenObject greenObj)
    {
        base.GreenCollision(greenObj);
    }

    public override void GreenContact(GreenObject greenObj)
    {
        base.GreenContact(greenObj);

        // Any contact with the player drops the player; no sword or stomp check applies.
        if (greenObj.trait == GreenTrait.PLAYER && enemy)
        {
            (greenObj as UnitPlayer).DropUnit();
        }
    }

    public Quaternion chaserRot = Quaternion.identity;

    public override void UpdateRotation()
    {
        // Copies rotationTarget directly; the base UpdateRotation is not called.
        rotation = rotationTarget;
    }

    public float GetMoveIv()
    {
        // Negative while moving right, positive otherwise.
        return moveRight ? (-moveIv) : moveIv;
    }

    public override bool MissleHit(GreenMissle gMissle)
    {
        Sounds.PlaySound(SoundsEnum.CRAWLER_HIT);
        // Returns true after the sound; the hit does not drop the crawler here.
        return true;
    }

    public override void DropUnit()
    {
        // The active guard makes the puff play only once. The crawler is hidden and stopped
        // without calling the base DropUnit.
        if(active)
        {
            active = false;
            updated = false;
            useGrav = false;
            visible = false;
            ResetMove();
            Sounds.PlaySound(SoundsEnum.CRAWLER_PUFF);
        }
    }
}
