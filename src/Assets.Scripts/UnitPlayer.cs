/*
 * Runs the player unit each frame. Keyboard actions from GreenInput steer horizontal speed along
 * edges and in the air, start jumps and cut them short, and drive three weapon modes: power-attack
 * dive, sword swing and block, and blaster. ActionUnit turns input into flags such as attackFlag,
 * blockFlag and triggerWeapon, then calls UpdateAttack, which advances the weapon state held in
 * swordAttack and attackIv. Hits from others arrive through MissleHit and SwordHit, which either
 * block (reflecting the missile or notifying the attacker) or call DropUnit. Once the unit is
 * frozen, UpdateGreenObject counts down and then changes level.
 */
using UnityEngine;

public class UnitPlayer : GreenUnit
{
    /// <summary>
    /// Seconds left, once frozen, before a level change is requested. It is counted down only while
    /// positive, so the level change fires once, on the frame it drops below zero.
    /// </summary>
    private float freezeWait = 3f;

    /// <summary>
    /// Set by blaster DOWN or sword UP input. UpdateAttack consumes it to fire one blaster shot, or
    /// to run one sword hit check per swing.
    /// </summary>
    private bool triggerWeapon;
    /// <summary>
    /// Lockout in seconds after SwordBlocked sets it to 2. It is counted down only in the idle
    /// sword branch of UpdateAttack.
    /// </summary>
    private float attackWait;
    /// <summary>
    /// Base strength passed to the traction helpers. Callers scale it by 2 (in the air with no move
    /// applied) or by 4 (edge direction N with no key held).
    /// </summary>
    private float horizontalTraction = 1.0f;

    public override void UpdateGreenObject()
    {
        // Records that the unit was off an edge before the base update, so the stick or collide
        // sound plays only on the frame the base update sets onTheEdge.
        bool moveFlag = false;
        if (!onTheEdge)
        {
            moveFlag = true;
        }

        base.UpdateGreenObject();
        if (onTheEdge && moveFlag)
        {
            if (stick)
            {
                Sounds.PlaySound(SoundsEnum.STICK);
            }
            else
            {
                Sounds.PlaySound(SoundsEnum.COLLIDE);
            }
        }

        // Example: at dt 0.016, 3 s takes about 188 frames. Afterwards freezeWait stays negative,
        // so ChangeLevel is not called again.
        if (freeze && freezeWait > 0)
        {
            freezeWait -= GreenTime.dt;
            if (freezeWait < 0)
            {
                GreenController.Get().ChangeLevel(true);
            }
        }
    }

    public override void MoveUnit()
    {
        // While paralysed or frozen, no input is read, but traction at base strength still acts on
        // an edge that has a horizontal direction.
        if (paralysis || freeze)
        {
            if (onTheEdge && horizontalEdgeDir != GreenEdge.EdgeDirection.NONE)
            {
                ApplyVectorTracton(1.0f * horizontalTraction);
            }
        }

        if (active && !paralysis && !freeze)
        {
            bool applyTrac = false;
            // Both DOWN (first frame) and PRESS (held) count as holding the key.
            bool rightMv = GreenInput.rightAction == GreenAction.DOWN
                || GreenInput.rightAction == GreenAction.PRESS;
            bool leftMv = GreenInput.leftAction == GreenAction.DOWN
                || GreenInput.leftAction == GreenAction.PRESS;
            // swirlState 2 swaps left and right and flattens the smile, and 3 drops both keys.
            // States 0 and 1 restore the smile; any other value leaves input and smile unchanged.
            if (rightMv && swirlState == 2)
            {
                rightMv = false;
                leftMv = true;
                greenSmile = GreenSmile.FLAT;
            }
            else if (leftMv && swirlState == 2)
            {
                leftMv = false;
                rightMv = true;
                greenSmile = GreenSmile.FLAT;
            }
            else if (swirlState == 3)
            {
                leftMv = false;
                rightMv = false;
                greenSmile = GreenSmile.FLAT;
            }
            else if (swirlState == 0 || swirlState == 1)
            {
                greenSmile = GreenSmile.SMILE;
            }

            if (rightMv)
            {
                // (1) mid air, keep moving
                // (2) slow execution if wall is up
                // (3) if going from ceiling to right
                // (4) if going from right wall down,
                //     start execution after a while
                if (!onTheEdge
                    || horizontalEdgeDir == GreenEdge.EdgeDirection.N
                    || slideEdgeDir == GreenEdge.EdgeDirection.WN
                    || slideEdgeDir == GreenEdge.EdgeDirection.WS
                    || ((slideEdgeDir == GreenEdge.EdgeDirection.EN || slideEdgeDir == GreenEdge.EdgeDirection.ES)
                        && slideStartTime > slideWaitTime))
                {
                    // With gravity on, traction is applied before accelerating. Off an edge, the
                    // block at the end of this method applies it a second time this frame.
                    if (useGrav)
                    {
                        ApplyHorizontalTraction(horizontalTraction);
                    }

                    // The speed cap is built in order. It starts at maxSpeed; stick gives 0 on
                    // edge S and maxStickSpeed otherwise; without gravity in the air it becomes
                    // half maxSpeed; slowGrav then halves the result; swamp overrides everything
                    // with 5% of maxSpeed. Example: maxSpeed 4, no stick, slowGrav gives 2, and
                    // adding swamp gives 0.2.
                    float mod = maxSpeed;
                    if (stick)
                    {
                        if (horizontalEdgeDir == GreenEdge.EdgeDirection.S)
                        {
                            mod = 0.0f;
                        }
                        else
                        {
                            mod = maxStickSpeed;
                        }
                    }

                    if (!useGrav && !onTheEdge)
                    {
                        mod = 0.5f * maxSpeed;
                    }

                    if (slowGrav)
                    {
                        mod = 0.5f * mod;
                    }

                    if (swamp)
                    {
                        mod = 0.05f * maxSpeed;
                    }

                    // Accelerates only while below the cap, then clamps. Example: moveMag 10, dt
                    // 0.02, x 3.9 and cap 4 give 4.1, clamped to 4. A speed already above the cap,
                    // for example after a jump, is not reduced here.
                    if (moveVector.x < mod)
                    {
                        float m = moveMag;
                        // Acceleration is divided by UnitUtils.VERTICAL_MOVE_DIV on slide edge WN.
                        // The left branch uses EN instead.
                        if (slideEdgeDir == GreenEdge.EdgeDirection.WN)
                        {
                            m = moveMag / UnitUtils.VERTICAL_MOVE_DIV;
                        }
                        
                        moveVector.x += GreenTime.dt * m;
                        if (moveVector.x > mod)
                        {
                            moveVector.x = mod;
                        }
                    }

                    // Both sides follow the last move, so the sword and the blaster face the way
                    // the unit went.
                    swordSide = 1;
                    moveSide = 1;
                    applyTrac = true;
                }
                else if (slideEdgeDir == GreenEdge.EdgeDirection.EN || slideEdgeDir == GreenEdge.EdgeDirection.ES)
                {
                    slideStartTime += GreenTime.dt;
                }
            }
            else if (leftMv)
            {
                // (1) mid air, keep moving
                // (2) slow execution if wall is up
                // (3) if going from ceiling to left
                // (4) if going from left wall down,
                //     start execution after a while
                if (!onTheEdge
                    || horizontalEdgeDir == GreenEdge.EdgeDirection.N
                    || slideEdgeDir == GreenEdge.EdgeDirection.EN
                    || slideEdgeDir == GreenEdge.EdgeDirection.ES
                    || ((slideEdgeDir == GreenEdge.EdgeDirection.WN || slideEdgeDir == GreenEdge.EdgeDirection.WS)
                        && slideStartTime > slideWaitTime))
                {
                    if (useGrav)
                    {
                        ApplyHorizontalTraction(horizontalTraction);
                    }

                    float mod = maxSpeed;
                    if (stick)
                    {
                        if (horizontalEdgeDir == GreenEdge.EdgeDirection.S)
                        {
                            mod = 0.0f;
                        }
                        else
                        {
                            mod = maxStickSpeed;
                        }
                    }
                    if (!useGrav && !onTheEdge)
                    {
                        mod = 0.5f * maxSpeed;
                    }

                    if (slowGrav)
                    {
                        mod = 0.5f * mod;
                    }

                    if (swamp)
                    {
                        mod = 0.05f * maxSpeed;
                    }

                    // Mirror of the right branch. Speed is pushed toward -mod and clamped there.
                    if (moveVector.x > -mod)
                    {
                        float m = moveMag;
                        if (slideEdgeDir == GreenEdge.EdgeDirection.EN)
                        {
                            m = moveMag / UnitUtils.VERTICAL_MOVE_DIV;
                        }

                        moveVector.x -= GreenTime.dt * m;
                        if (moveVector.x < -mod)
                        {
                            moveVector.x = -mod;
                        }
                    }

                    swordSide = -1;
                    moveSide = -1;
                    applyTrac = true;
                }
                else if (slideEdgeDir == GreenEdge.EdgeDirection.WN || slideEdgeDir == GreenEdge.EdgeDirection.WS)
                {
                    slideStartTime += GreenTime.dt;
                }
            }
            else if (horizontalEdgeDir == GreenEdge.EdgeDirection.N)
            {
                ApplyVectorTracton(4.0f * horizontalTraction);
            }

            // In the air, traction is doubled when no move was applied this frame. slideStartTime
            // is reset, so the delay before leaving a wall starts over after every airborne
            // moment.
            if (!onTheEdge)
            {
                if (applyTrac)
                {
                    ApplyHorizontalTraction(horizontalTraction);
                }
                else
                {
                    ApplyHorizontalTraction(2.0f * horizontalTraction);
                }

                slideStartTime = 0.0f;
            }
        }
    }

    public override void ActionUnit()
    {
        // jumpVectorTmp.y is the upward jump impulse that releasing the key can still cancel. It
        // decays by gravity, at 30% under slowGrav, until it is no longer positive.
        if (jumpVectorTmp.y > 0)
        {
            float grav = UnitUtils.GRAV;
            if (slowGrav)
            {
                grav = 0.3f * UnitUtils.GRAV;
            }

            jumpVectorTmp.y -= GreenTime.dt * grav;
        }

        if (active && !paralysis && !freeze)
        {
            // A jump starts only on the DOWN frame and only from an edge.
            if (GreenInput.jumpAction == GreenAction.DOWN)
            {
                if (onTheEdge)
                {
                    // This rotates the edge normal 90° counter-clockwise, (x, y) to (-y, x).
                    // Example: slideVectorN (1, 0) gives (0, 1).
                    Vector3 jumpV = new Vector3(-slideVectorN.y, slideVectorN.x, 0.0f);
                    float jumpR = jumpMag;
                    if (stick)
                    {
                        jumpR = jumpStickMag;
                    }

                    // Swamp is checked after stick, so in a swamp the impulse is 40% of jumpMag
                    // even while sticking.
                    if (swamp)
                    {
                        jumpR = 0.4f * jumpMag;
                    }

                    // On edge direction N, the rotated slideHorizonV replaces the normal at full
                    // strength. Vertical edges zero the current motion and tilt the jump ±50°
                    // about Z at 1.2×. Any other edge jumps at half strength.
                    if (horizontalEdgeDir == GreenEdge.EdgeDirection.N)
                    {
                        jumpV.x = -slideHorizonV.y;
                        jumpV.y = slideHorizonV.x;
                        jumpVector = jumpR * jumpV;
                    }
                    else if (verticalEdgeDir == GreenEdge.EdgeDirection.EN
                             || verticalEdgeDir == GreenEdge.EdgeDirection.ES)
                    {
                        moveVector = Vector3.zero;
                        jumpV = Quaternion.Euler(0, 0, 50) * jumpV;
                        jumpVector = 1.2f * jumpR * jumpV;
                    }
                    else if (verticalEdgeDir == GreenEdge.EdgeDirection.WN
                             || verticalEdgeDir == GreenEdge.EdgeDirection.WS)
                    {
                        moveVector = Vector3.zero;
                        jumpV = Quaternion.Euler(0, 0, -50) * jumpV;
                        jumpVector = 1.2f * jumpR * jumpV;
                    }
                    else
                    {
                        jumpVector = 0.5f * jumpR * jumpV;
                    }

                    Sounds.PlaySound(SoundsEnum.JUMP);

                    // Only the horizontal part is clamped to ±maxSpeed. Example: x 6 with maxSpeed
                    // 4 becomes 4, while y keeps its full value.
                    if (jumpVector.x > maxSpeed)
                    {
                        jumpVector.x = maxSpeed;
                    }

                    if (jumpVector.x < -maxSpeed)
                    {
                        jumpVector.x = -maxSpeed;
                    }

                    // Kept so that releasing the key early can subtract the part not yet spent.
                    jumpVectorTmp = jumpVector;
                }
            }
            else if (GreenInput.jumpAction == GreenAction.NONE
                     || GreenInput.jumpAction == GreenAction.UP)
            {
                // if jump is interrupted
                if (jumpVectorTmp.y > 0)
                {
                    // Example: moveVector.y 5 with 3 left gives 2. With moveVector.y 2, it becomes
                    // 0. Clearing jumpVectorTmp.y afterwards makes the cut happen once per jump.
                    if (moveVector.y > jumpVectorTmp.y)
                    {
                        moveVector.y -= jumpVectorTmp.y;
                    }
                    else if (moveVector.y > 0)
                    {
                        moveVector.y = 0;
                    }

                    jumpVectorTmp.y = 0;
                }
            }

            if (GreenInput.attackAction == GreenAction.DOWN)
            {
                // A power attack starts only in the air. UpdateAttack then dives until landing.
                if (greenWeapon == GreenWeapon.POWER_ATTACK)
                {
                    if (!onTheEdge)
                    {
                        attackFlag = true;
                    }
                }
                else if (greenWeapon == GreenWeapon.BLASTER)
                {
                    triggerWeapon = true;
                }
                else if (greenWeapon == GreenWeapon.SWORD)
                {
                }
            }
            else if (GreenInput.attackAction == GreenAction.PRESS)
            {
                // Holding the key raises the block, and releasing it (UP) turns the block into a
                // swing with a pending hit check. NONE drops both flags. DOWN does nothing for the
                // sword.
                if (greenWeapon == GreenWeapon.SWORD && !blockFlag)
                {
                    blockFlag = true;
                }
            }
            else if (GreenInput.attackAction == GreenAction.UP)
            {
                if (greenWeapon != GreenWeapon.NONE)
                {
                    if (greenWeapon == GreenWeapon.SWORD)
                    {
                        attackFlag = true;
                        triggerWeapon = true;
                        blockFlag = false;
                    }
                }
            }
            else if (GreenInput.attackAction == GreenAction.NONE)
            {
                if (greenWeapon == GreenWeapon.SWORD)
                {
                    blockFlag = false;
                    attackFlag = false;
                }
            }

            // Sits inside the active check, so weapons freeze while paralysed or frozen.
            UpdateAttack();
        }
    }

    public void UpdateAttack()
    {
        if (greenWeapon == GreenWeapon.POWER_ATTACK)
        {
            if (attackFlag)
            {
                // On landing, the dive ends. If trait2 is ALIEN_DROPPER and the slide edge is N,
                // only the first ALIEN_SUCKER found in greenUnits is shaken.
                if (onTheEdge)
                {
                    attackFlag = false;
                    if (trait2 == GreenTrait2.ALIEN_DROPPER
                        && slideEdgeDir == GreenEdge.EdgeDirection.N)
                    {
                        for (int i = 0; i < GreenLevelData.Get().greenUnits.Count; i++)
                        {
                            if (GreenLevelData.Get().greenUnits[i].trait
                                == GreenTrait.ALIEN_SUCKER)
                            {
                                UnitSucker gSucker = GreenLevelData.Get().greenUnits[i]
                                    as UnitSucker;
                                gSucker.ShakeUnit();
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // In the air, the unit accelerates downward at 2 × moveMag per second until it
                    // reaches -maxSpeed.
                    if (moveVector.y > -maxSpeed)
                    {
                        moveVector.y -= moveMag * 2.0f * GreenTime.dt;
                        if (moveVector.y < -maxSpeed)
                        {
                            moveVector.y = -maxSpeed;
                        }
                    }
                }
            }
        }
        else if (greenWeapon == GreenWeapon.SWORD)
        {
            // swordAttack holds the sword state. Values above 0 are a swing pose (1 to 3) with
            // attackIv as progress from 0 to 1, 0 is blocking, and -1 is idle.
            if (swordAttack > 0)
            {
                // At the end of the swing the sword returns to idle, and a hit check that is still
                // pending runs now.
                if (attackIv >= 1.0f)
                {
                    swordAttack = -1;
                    attackFlag = false;
                    if (triggerWeapon)
                    {
                        CheckSwordHit();
                    }
                }
                else
                {
                    // Progress rises 8 per second, so a swing lasts about 1/8 s. Example: at dt
                    // 0.02, the steps go 0.16, 0.32, 0.48, 0.64, and the hit check runs on the
                    // fourth frame, once only, because triggerWeapon is cleared.
                    attackIv += 8.0f * GreenTime.dt;
                    if (attackIv >= 1.0f)
                    {
                        attackIv = 1.0f;
                    }

                    // CHECK HIT
                    if (triggerWeapon && attackIv > 0.5f)
                    {
                        CheckSwordHit();
                        triggerWeapon = false;
                    }

                    weaponPos = UnitUtils.GetSwordPos(swordAttack, attackIv);
                    weaponRot = UnitUtils.GetSwordRot(swordAttack, attackIv);
                }
            }
            else if (swordAttack == 0)
            {
                // Blocking: releasing the block returns the sword to idle. After a successful
                // block, attackIv (set to 1) counts down at 1 per second, so the impact pose holds
                // for about a second before the block idles again.
                if (!blockFlag)
                {
                    swordAttack = -1;
                }
                else if (attackBlocked)
                {
                    attackIv -= GreenTime.dt;
                    if (attackIv <= 0.0f)
                    {
                        attackBlocked = false;
                    }
                }
                else
                {
                    // Every 0.1 s the held sword drifts by up to 0.01 per axis, clamped to ±0.1,
                    // and by up to 1°, clamped to ±10°.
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

                        floatRot.z += Random.Range(-1f, 1f);
                        floatRot.z = Mathf.Max(floatRot.z, -10f);
                        floatRot.z = Mathf.Min(floatRot.z, 10f);
                    }

                    weaponPos = new Vector3(0.3f, 0.2f, -0.1f) + floatPos;
                    weaponRot = Quaternion.Euler(0, 0, 180f + floatRot.z);
                }
            }

            // Also reached on the same frame a swing ends, because swordAttack was just set to -1.
            if (swordAttack == -1)
            {
                if (swordBlocked)
                {
                    // After being blocked, no new block or swing can start until attackWait runs
                    // out.
                    attackWait -= GreenTime.dt;
                    if (attackWait <= 0)
                    {
                        swordBlocked = false;
                    }
                }
                else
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

                        floatRot.z += Random.Range(-1f, 1f);
                        floatRot.z = Mathf.Max(floatRot.z, -10f);
                        floatRot.z = Mathf.Min(floatRot.z, 10f);
                    }

                    weaponPos = new Vector3(0.3f, -0.05f, -0.1f) + floatPos;
                    weaponRot = Quaternion.Euler(floatRot);

                    // From idle, block takes priority over a new swing.
                    if (blockFlag)
                    {
                        swordAttack = 0;
                        weaponPos = new Vector3(0.2f, 0.2f, -0.1f);
                        weaponRot = Quaternion.Euler(0, 0, 180f);
                    }
                    else if (attackFlag)
                    {
                        // The integer Random.Range excludes its maximum, so the swing pose is 1, 2
                        // or 3, and it picks one of three consecutive sounds starting at
                        // SWORD_SWING_1.
                        swordAttack = Random.Range(1, 4);
                        Sounds.PlaySound(SoundsEnum.SWORD_SWING_1 + (swordAttack - 1));
                        attackIv = 0.0f;
                        weaponPos = UnitUtils.GetSwordPos(swordAttack, attackIv);
                        weaponRot = UnitUtils.GetSwordRot(swordAttack, attackIv);
                    }
                }
            }
        }
        else if (greenWeapon == GreenWeapon.BLASTER)
        {
            // Fires once per trigger and returns, so the gun skips its drift on the shot frame.
            if (triggerWeapon)
            {
                FireBlaster();
                triggerWeapon = false;
                return;
            }

            weaponWaitTime -= GreenTime.dt;
            if (weaponWaitTime <= 0)
            {
                weaponWaitTime = 0.1f;
                floatPos.x += Random.Range(-0.01f, 0.01f);
                floatPos.y += Random.Range(-0.01f, 0.01f);

                // The blaster drifts less than the sword, clamped to ±0.03, and weaponPos changes
                // only on the 0.1 s ticks.
                floatPos.x = Mathf.Max(floatPos.x, -0.03f);
                floatPos.x = Mathf.Min(floatPos.x, 0.03f);
                floatPos.y = Mathf.Max(floatPos.y, -0.03f);
                floatPos.y = Mathf.Min(floatPos.y, 0.03f);

                weaponPos = new Vector3(0.1f, -0.15f, -0.1f) + floatPos;
            }
        }
    }

    private void CheckSwordHit()
    {
        // The sword point is 2 radii ahead on the facing side, with z ignored. Every other present
        // unit closer than the sum of the two radii is hit. Example: radius 0.5, a unit of radius
        // 0.5 at 1.8 ahead is 0.8 from the point, which is less than 1, so it is hit.
        foreach (GreenUnit gUnit in GreenLevelData.Get().greenUnits)
        {
            if (gUnit.IsPresent())
            {
                if (gUnit != this)
                {
                    Vector3 swordPos = position
                                       + new Vector3(swordSide * 2.0f * radius, 0.0f, 0.0f);
                    Vector3 unitPos = gUnit.position;
                    swordPos.z = 0;
                    unitPos.z = 0;

                    if ((swordPos - unitPos).magnitude < gUnit.radius + radius)
                    {
                        gUnit.SwordHit(this);
                    }
                }
            }
        }

        // Two sample points 2.5 radii ahead, at heights 0 and 1 above position, test only CHAIN
        // and BRICK objects.
        for (int v = 0; v < 2; v++)
        {
            Vector3 swordSec = new Vector3(swordSide * 2.5f * radius, v, 0.0f);
            Vector3 swordPos = position + swordSec;
            foreach (GreenObject gObj in GreenLevelData.Get().greenObjects)
            {
                if (gObj.trait == GreenTrait.CHAIN || gObj.trait == GreenTrait.BRICK)
                {
                    if (GreenLogics.CheckSwordSlash(gObj, swordPos, swordSec))
                    {
                        gObj.SwordHit(this);
                    }
                }
            }
        }
    }

    private void FireBlaster()
    {
        Vector3 weapPos = weaponPos + new Vector3(0.0f, 0.0f, 0.0f);
        // Mirrors the gun offset to the facing side before the unit's rotation is applied.
        weapPos.x *= swordSide;

        Vector3 missleSource = position + rotation * weapPos;

        // Shot speed is 7 plus half the unit's current speed, along the facing direction. Example:
        // moving at 4 gives 9.
        Vector3 missleSpeed = rotation
                              * new Vector3((7.0f + 0.5f * moveVector.magnitude) * swordSide, 0, 0);

        GreenLevelData.Get().CreateMissles(this,
                                           GreenTrait2.MISSLE_LASER_GREEN,
                                           missleSource, missleSpeed);
    }

    public void SetWeapon(GreenWeapon weapon)
    {
        greenWeapon = weapon;
    }

    /// <summary>
    /// Returns false when the missile is blocked and true when the unit is dropped. A block needs
    /// the sword raised, the missile travelling toward the side the unit faces, and its velocity
    /// classed as edge type H. Any other case drops the unit.
    /// </summary>
    public override bool MissleHit(GreenMissle gMissle)
    {
        if (blockFlag)
        {
            if (swordSide == 1)
            {
                if (gMissle.moveVector.x < 0 && GreenEdge.GetEdgeType(gMissle.moveVector)
                    == GreenEdge.EdgeType.H)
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
                if (gMissle.moveVector.x > 0 && GreenEdge.GetEdgeType(gMissle.moveVector)
                    == GreenEdge.EdgeType.H)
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

    public override void SwordHit(GreenUnit gUnit)
    {
        // A sword hit is blocked only while blocking (swordAttack 0) and only when the attacker
        // stands on the side the unit faces. The attacker is cast to UnitYellow and told it was
        // blocked.
        if (greenWeapon == GreenWeapon.SWORD && swordAttack == 0)
        {
            if (swordSide == 1)
            {
                if (gUnit.position.x > position.x)
                {
                    UnitYellow yUnit = gUnit as UnitYellow;
                    yUnit.SwordBlocked(this);

                    float rotZ = Random.Range(-10.0f, 10.0f);
                    weaponPos = new Vector3(0.3f, 0.2f, -0.1f);
                    weaponRot = Quaternion.Euler(new Vector3(0, 0, 180f + rotZ));
                    // Setting attackIv to 1 with attackBlocked makes UpdateAttack hold this pose
                    // for about a second.
                    attackBlocked = true;
                    attackIv = 1.0f;
                }
                else
                {
                    DropUnit();
                }
            }
            else
            {
                if (gUnit.position.x < position.x)
                {
                    UnitYellow yUnit = gUnit as UnitYellow;
                    yUnit.SwordBlocked(this);

                    float rotZ = Random.Range(-10.0f, 10.0f);
                    weaponPos = new Vector3(0.3f, 0.2f, -0.1f);
                    weaponRot = Quaternion.Euler(new Vector3(0, 0, 180f + rotZ));
                    attackBlocked = true;
                    attackIv = 1.0f;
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

    public override void SwordBlocked(GreenUnit gUnit)
    {
        // The unit's own swing was parried. UpdateAttack keeps the sword lowered at this pose
        // until the 2 s attackWait runs out.
        swordBlocked = true;
        attackWait = 2.0f;
        weaponPos = new Vector3(0.3f, 0.0f, -0.1f);
        weaponRot = Quaternion.Euler(new Vector3(0, 0, 120f));

        Sounds.PlaySound(SoundsEnum.SWORD_BLOCK);
    }

    private void BlockMissle(GreenMissle gMissle)
    {
        float rotZ = Random.Range(-10.0f, 10.0f);
        weaponPos = new Vector3(0.3f, 0.2f, -0.1f);
        weaponRot = Quaternion.Euler(new Vector3(0, 0, 180f + rotZ));
        attackBlocked = true;
        attackIv = 1.0f;

        // The rebound direction is Vector3.up turned by weaponRot, so the random ±10° tilt varies
        // each reflection.
        gMissle.ReflectMissle(this, weaponRot * Vector3.up);
    }

    public override void DropUnit()
    {
        base.DropUnit();
        greenSmile = GreenSmile.TIRED;

        Sounds.PlaySound(SoundsEnum.GONE);
    }
}
