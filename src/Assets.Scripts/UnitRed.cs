/*
 * A red blaster-carrying enemy whose behaviour is chosen by trait2 at init. FIRST_RED, SECOND_RED
 * and AMBUSH_RED are given the player as target at once; COMMANDO patrols around its start x; the
 * STILL and JUMP kinds stand facing a set side. Until it has a target, UpdateGreenObject scans for
 * the player every tenth call, and it also runs the patrols and facing. MoveUnit turns moveLeft or
 * moveRight into speed, and ActionUnit starts an attack when the target is within a vertical band.
 * UpdateAttack fires one missile at the start of each attack cycle, and waitMove pauses moving and
 * attacking. Touching the player drops one of the two units.
 */
using UnityEngine;

public class UnitRed : GreenUnit
{
    /// <summary>
    /// Calls left until the next player scan. It is reset to 10 after each scan.
    /// </summary>
    private int updateCounter = 10;
    /// <summary>
    /// Attacks start only when this is true. InitGreenObject clears it for most trait2 kinds, and
    /// the player scan or trait logic sets it.
    /// </summary>
    private bool triggered = true;
    private bool moveRight;
    private bool moveLeft;
    /// <summary>
    /// Seconds during which MoveUnit does nothing and ActionUnit starts nothing. It is counted down
    /// in UpdateGreenObject.
    /// </summary>
    private  float waitMove;
    /// <summary>
    /// Total seconds of player contact without a dive-kill. Only increments are shown, so after one
    /// second every further contact drops the player.
    /// </summary>
    private float collisionTime;
    /// <summary>
    /// The horizontal scan reach is 1.2 × spotRange, which is 18 player radii. spotRange0 (5 radii)
    /// is both the all-round close range and the starting vertical band.
    /// </summary>
    private float spotRange = UnitUtils.PLAYER_RADIUS * 15;
    private float spotRange0 = UnitUtils.PLAYER_RADIUS * 5;
    private float ySpotRange;
    /// <summary>
    /// Centre of the COMMANDO patrol, taken at init.
    /// </summary>
    private float xpos;

    /// <summary>
    /// The first GEAR_GATE whose trait2 is KEY_GREEN. Its toogle flag triggers SECOND_RED.
    /// </summary>
    private GreenGearGate gateTrigger;

    public override void InitGreenObject()
    {
        base.InitGreenObject();
        radius = UnitUtils.PLAYER_RADIUS;
        enemy = true;
        jumpMag = 7f * UnitUtils.JUMP_MUL;
        maxSpeed = 2f * UnitUtils.SPEED_MUL;

        greenWeapon = GreenWeapon.BLASTER;
        greenSmile = GreenSmile.RED_ANGRY;

        ySpotRange = spotRange0;
        
        // Kinds given a target here never run the scan in UpdateGreenObject, because the scan
        // needs greenTarget to be null.
        if (trait2 == GreenTrait2.FIRST_RED)
        {
            greenTarget = GreenLevelData.Get().greenPlayer;
            triggered = false;
        }
        else if (trait2 == GreenTrait2.SECOND_RED)
        {
            greenTarget = GreenLevelData.Get().greenPlayer;
            triggered = false;
            moveLeft = true;
            maxSpeed = 0.7f * UnitUtils.SPEED_MUL;
            for (int i = 0; i < GreenLevelData.Get().greenObjects.Count; i++)
            {
                if (GreenLevelData.Get().greenObjects[i].trait == GreenTrait.GEAR_GATE
                    && GreenLevelData.Get().greenObjects[i].trait2 == GreenTrait2.KEY_GREEN)
                {
                    gateTrigger = GreenLevelData.Get().greenObjects[i]
                        as GreenGearGate;
                    break;
                }
            }
        }
        else if (trait2 == GreenTrait2.COMMANDO)
        {
            triggered = false;
            moveRight = true;
            maxSpeed = 0.7f * UnitUtils.SPEED_MUL;

            xpos = position.x;

            ySpotRange = spotRange0;
        }
        else if (trait2 == GreenTrait2.STILL_LEFT || trait2 == GreenTrait2.JUMP_LEFT)
        {
            swordSide = -1;
            triggered = false;
        }
        else if (trait2 == GreenTrait2.STILL_RIGHT)
        {
            swordSide = 1;
            triggered = false;
        }
        else if (trait2 == GreenTrait2.AMBUSH_RED)
        {
            triggered = true;
            greenTarget = GreenLevelData.Get().greenPlayer;
        }
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();

        if (waitMove > 0)
        {
            waitMove -= GreenTime.dt;
        }

        // Example with radius r: a player within 5r in any direction is spotted at once. Otherwise
        // the player must be within 5r vertically, within 18r horizontally and on the side the
        // unit faces, and a 0.2 s pause follows. Spotting stops any patrol.
        if (greenTarget == null && enemy)
        {
            updateCounter--;
            if (updateCounter <= 0)
            {
                if ((GreenLevelData.Get().greenPlayer.position - position).magnitude
                    < spotRange0)
                {
                    greenTarget = GreenLevelData.Get().greenPlayer;
                    triggered = true;

                    moveLeft = false;
                    moveRight = false;

                    ResetMove();
                }
                else
                {
                    float deltaPos = Mathf.Abs(GreenLevelData.Get().greenPlayer.position.x
                                               - position.x);
                    if (Mathf.Abs(GreenLevelData.Get().greenPlayer.position.y
                                  - position.y) < ySpotRange
                        && deltaPos < 1.2f * spotRange)
                    {
                        if (swordSide == -1
                            && GreenLevelData.Get().greenPlayer.position.x < position.x)
                        {
                            greenTarget = GreenLevelData.Get().greenPlayer;
                            triggered = true;
                            waitMove = 0.2f;

                            moveLeft = false;
                            moveRight = false;

                            ResetMove();
                        }
                        else if (swordSide == 1
                                 && GreenLevelData.Get().greenPlayer.position.x > position.x)
                        {
                            greenTarget = GreenLevelData.Get().greenPlayer;
                            triggered = true;
                            waitMove = 0.2f;

                            moveLeft = false;
                            moveRight = false;

                            ResetMove();
                        }
                    }
                }

                updateCounter = 10;
            }
        }
        
        // FIRST_RED starts attacking once it has fallen below y -15, and always turns toward the
        // target.
        if (trait2 == GreenTrait2.FIRST_RED)
        {
            if (position.y < -15)
            {
                triggered = true;
            }

            if (greenTarget.position.x < position.x)
            {
                swordSide = -1;
            }
            else
            {
                swordSide = 1;
            }
        }
        else if (trait2 == GreenTrait2.SECOND_RED)
        {
            if (!triggered)
            {
                // Untriggered, SECOND_RED walks between x -18 and -14, pausing 2 s at each end.
                if (moveLeft && position.x < -18)
                {
                    waitMove = 2.0f;
                    ResetMove();
                    moveRight = true;
                    moveLeft = false;
                }
                else if (moveRight && position.x > -14)
                {
                    waitMove = 2.0f;
                    ResetMove();
                    moveRight = false;
                    moveLeft = true;
                }

                // It triggers while walking left if the gate has been toggled, or while walking
                // right if the player is to its right. Either way it pauses 1 s and stops.
                if (moveSide == -1)
                {
                    if (gateTrigger.toogle)
                    {
                        triggered = true;
                        waitMove = 1.0f;
                        ResetMove();
                        moveLeft = false;
                        moveRight = false;
                    }
                }
                else if (moveSide == 1)
                {
                    if (greenTarget.position.x > position.x)
                    {
                        triggered = true;
                        waitMove = 1.0f;
                        ResetMove();
                        moveLeft = false;
                        moveRight = false;
                    }
                }
            }
            else
            {
                // Once triggered, it follows a player on its left but stops at x -18. It turns to
                // face the player and stops when the player is to its right.
                if (greenTarget.position.x < position.x)
                {
                    swordSide = -1;
                    if (!moveLeft && position.x > -18)
                    {
                        moveLeft = true;
                    }
                    else if (moveLeft && position.x < -18)
                    {
                        ResetMove();
                        moveLeft = false;
                    }
                }
                else
                {
                    swordSide = 1;
                    if (moveLeft)
                    {
                        ResetMove();
                        moveLeft = false;
                    }
                }
            }
        }
        else if (trait2 == GreenTrait2.COMMANDO)
        {
            if (greenTarget != null)
            {
                TrackTarget();
            }
            else
            {
                // With no target, COMMANDO walks 1.5 units either side of xpos, pausing 2 s at
                // each turn.
                if (moveLeft && position.x < xpos - 1.5f)
                {
                    waitMove = 2.0f;
                    ResetMove();
                    moveRight = true;
                    moveLeft = false;
                }
                else if (moveRight && position.x > xpos + 1.5f)
                {
                    waitMove = 2.0f;
                    ResetMove();
                    moveRight = false;
                    moveLeft = true;
                }
            }
        }
        else if (trait2 == GreenTrait2.STILL_LEFT
                 || trait2 == GreenTrait2.STILL_RIGHT
                 || trait2 == GreenTrait2.AMBUSH_RED
                 || trait2 == GreenTrait2.JUMP_LEFT)
        {
            if (greenTarget != null)
            {
                TrackTarget();
            }
        }
    }

    public override void MoveUnit()
    {
        // Speed is set straight to ±maxSpeed with no build-up. With neither flag set, moveVector.x
        // is not touched here.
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
        if (IsPresent() && triggered && waitMove <= 0)
        {
            if (trait2 == GreenTrait2.FIRST_RED)
            {
                if (!attackFlag)
                {
                    // FIRST_RED fires while the target is left of x 4 and the player is not
                    // already frozen.
                    if (greenTarget.position.x < 4f && !GreenLevelData.Get().greenPlayer.freeze)
                    {
                        attackFlag = true;
                        attackIv = 0;
                    }
                }
            }
            else if (trait2 == GreenTrait2.SECOND_RED
                     || trait2 == GreenTrait2.STILL_LEFT
                     || trait2 == GreenTrait2.STILL_RIGHT
                     || trait2 == GreenTrait2.AMBUSH_RED
                     || trait2 == GreenTrait2.JUMP_LEFT)
            {
                if (!attackFlag)
                {
                    // The other kinds fire when the target is within 4 player radii vertically,
                    // and COMMANDO within 7.
                    if (Mathf.Abs(greenTarget.position.y - position.y) < 4f * UnitUtils.PLAYER_RADIUS)
                    {
                        attackFlag = true;
                        attackIv = 0;
                    }
                }
            }
            else if (trait2 == GreenTrait2.COMMANDO)
            {
                if (!attackFlag)
                {
                    if (Mathf.Abs(greenTarget.position.y - position.y) < 7f * UnitUtils.PLAYER_RADIUS)
                    {
                        attackFlag = true;
                        attackIv = 0;
                    }
                }
            }

            if (trait2 == GreenTrait2.JUMP_LEFT)
            {
                // JUMP_LEFT jumps straight up from an edge when the target is more than one radius
                // above it.
                if (onTheEdge && (greenTarget.position.y - position.y) > UnitUtils.PLAYER_RADIUS)
                {
                    jumpVector = jumpMag * Vector3.up;
                }
            }
        }

        // Called outside the checks, so an attack cycle that has started, and the gun drift,
        // continue during waitMove.
        UpdateAttack();
    }

    public void UpdateAttack()
    {
        if (attackFlag)
        {
            if (greenWeapon == GreenWeapon.BLASTER)
            {
                // A missile leaves only on the first frame of a cycle, when attackIv is 0. It
                // starts from the gun offset plus 0.4, mirrored to the facing side, and moves at 5
                // units per second.
                if (attackIv == 0)
                {
                    Vector3 weapPos = weaponPos + new Vector3(0.4f, 0.0f, 0.0f);
                    weapPos.x *= swordSide;

                    Vector3 missleSource = position + weapPos;

                    Vector3 missleSpeed = new Vector3(5.0f * swordSide, 0, 0);

                    if (trait2 == GreenTrait2.FIRST_RED)
                    {
                        GreenLevelData.Get().CreateMissles(this,
                                                           GreenTrait2.MISSLE_FREEZE,
                                                           missleSource, missleSpeed);
                    }
                    else
                    {
                        GreenLevelData.Get().CreateMissles(this,
                                                           GreenTrait2.MISSLE_LASER_RED,
                                                           missleSource, missleSpeed);
                    }
                }

                // The cycle ends at attackIv 1, so shots come about once per second, or about
                // every 0.33 s for COMMANDO.
                if (trait2 == GreenTrait2.COMMANDO)
                {
                    attackIv += 3f * GreenTime.dt;
                }
                else
                {
                    attackIv += 1f * GreenTime.dt;
                }

                if (attackIv >= 1.0f)
                {
                    attackIv = 1.0f;
                }

                if (attackIv == 1.0f)
                {
                    attackFlag = false;
                }
            }
        }
        else
        {
            if (greenWeapon == GreenWeapon.BLASTER)
            {
                weaponWaitTime -= GreenTime.dt;
                if (weaponWaitTime <= 0)
                {
                    weaponWaitTime = 0.1f;
                    floatPos.x += Random.Range(-0.01f, 0.01f);
                    floatPos.y += Random.Range(-0.01f, 0.01f);

                    floatPos.x = Mathf.Max(floatPos.x, -0.1f);
                    floatPos.x = Mathf.Min(floatPos.x, 0.1f);
                    floatPos.y = Mathf.Max(floatPos.y, -0.1f);
                    floatPos.y = Mathf.Min(floatPos.y, 0.1f);

                    // Between attacks the gun drifts within ±0.1 around its rest offset, updated
                    // every 0.1 s.
                    weaponPos = new Vector3(0.2f, 0.0f, -0.1f) + floatPos;
                }
            }
        }
    }

    public override void GreenContact(GreenObject greenObj)
    {
        base.GreenContact(greenObj);
        if (greenObj.trait == GreenTrait.PLAYER)
        {
            if (enemy)
            {
                UnitPlayer playerObj = greenObj as UnitPlayer;
                // Only a diving player above this unit, within 0.9 of the combined radii
                // horizontally, drops it. Example: radii 0.5 each allow |dx| below 0.9. A diving
                // player who is not above does nothing.
                if (playerObj.attackFlag && playerObj.greenWeapon == GreenWeapon.POWER_ATTACK)
                {
                    if (playerObj.position.y > position.y)
                    {
                        if (Mathf.Abs(playerObj.position.x - position.x) < 0.9f
                            * (playerObj.radius + radius))
                        {
                            DropUnit();
                        }
                    }
                }
                else
                {
                    if (collisionTime > 1.0f)
                    {
                        playerObj.DropUnit();
                    }
                    else
                    {
                        collisionTime += GreenTime.dt;
                    }
                }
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
        greenSmile = GreenSmile.RED_GONE;
        Sounds.PlaySound(SoundsEnum.FALLENEMY);

        // On defeat, SECOND_RED reveals the first LASER_PISTOL object at an offset of (1.5, 0.5)
        // from where it fell, and records that spot as the pistol's start position.
        if (trait2 == GreenTrait2.SECOND_RED)
        {
            for (int i = 0; i < GreenLevelData.Get().greenObjects.Count; i++)
            {
                if (GreenLevelData.Get().greenObjects[i].trait == GreenTrait.LASER_PISTOL)
                {
                    GreenLaserPistol gLaser = GreenLevelData.Get().greenObjects[i]
                        as GreenLaserPistol; 
                    gLaser.visible = true;
                    gLaser.position = position + new Vector3(1.5f, 0.5f, 0.0f);
                    gLaser.startPos = gLaser.position;
                    break;
                }
            }
        }
    }
}
