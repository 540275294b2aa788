/*
 * Runs an enemy that does not move itself but scripts the player and the first ALIEN_ALLY unit. It
 * does this through SetSwirlState, ResetMove and direct position writes. Before the player passes
 * x=28, ActionUnit cycles the player through swirl states 0, 1 and 2 using the wait, try and
 * effect timers. Past x=28, UpdateGreenObject sets triggered and arms triggeredWait. ActionUnit
 * then runs a one-way chain of four countdowns, where each one arms the next as it expires.
 * Staying in contact with the player for over a second drops the player. DropUnit frees both units
 * and moves the level's first gem above this enemy.
 */
using UnityEngine;

public class UnitBlue : GreenUnit
{
    /// <summary>
    /// Durations in seconds of the wait, try and effect phases of the swirl cycle that runs before
    /// the trigger. Being static, they are shared by every UnitBlue.
    /// </summary>
    public static float SWIRL_TIME_WAIT = 4f;
    public static float SWIRL_TIME_TRY = 4f;
    public static float SWIRL_TIME_EFFECT = 5f;

    private bool triggered;
    /// <summary>
    /// Total contact time with the player. Nothing in this class resets it, so separate contacts
    /// add up toward the 1 s limit.
    /// </summary>
    private float collisionTime;

    private float swirlTry;
    private float swirlEffective;
    private float swirlWait;

    public override void InitGreenObject()
    {
        base.InitGreenObject();

        enemy = true;
        radius = UnitUtils.PLAYER_RADIUS;
        // greenTarget and playerUnit both refer to the level player. ActionUnit tests
        // greenTarget's position and drives playerUnit.
        greenTarget = GreenLevelData.Get().greenPlayer;
        playerUnit = GreenLevelData.Get().greenPlayer;
        // Caches the first unit with trait ALIEN_ALLY; the as-cast gives null if it is not a
        // UnitAlly. Later calls on allyUnit do not check for null, so the level needs such an
        // ally.
        for (int i = 0; i < GreenLevelData.Get().greenUnits.Count;i++)
        {
            if(GreenLevelData.Get().greenUnits[i].trait == GreenTrait.ALIEN_ALLY)
            {
                allyUnit = GreenLevelData.Get().greenUnits[i] as UnitAlly;
                break;
            }
        }

        greenWeapon = GreenWeapon.STAFF;
        greenSmile = GreenSmile.BLUE_COOL;
        swordSide = -1;

        // The swirl cycle starts in the try phase with the full SWIRL_TIME_TRY, skipping the first
        // wait.
        swirlTry = SWIRL_TIME_TRY;
        swirlState = 2;
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();

        if(IsPresent())
        {
            // Crossing x=28 starts the second part only once. It sets a 10 s triggeredWait, stops
            // the player and sets the player's swirl state to 3.
            if (greenTarget.position.x > 28f)
            {
                //Second part
                if (!triggered)
                {
                    triggered = true;

                    triggeredWait = 10f;
                    playerUnit.ResetMove();
                    playerUnit.SetSwirlState(3);
                }
            }
        }
    }

    /// <summary>
    /// Chained countdowns of the second part. ActionUnit tests them in order, so only the first one
    /// that is positive runs in any frame.
    /// </summary>
    private float triggeredWait;
    private float triggered2Wait;
    private float triggered3Wait;
    private float triggered4Wait;

    private GreenUnit playerUnit;
    private UnitAlly allyUnit;

    public override void ActionUnit()
    {
        if(IsPresent())
        {
            // While the player is left of x=-6.5, the player's swirl is held at 0 and no script
            // runs, but the staff animation still updates.
            if (greenTarget.position.x > -6.5f)
            {
                if (triggered)
                {
                    // Phase 1 lasts 10 s: the player is held facing right and lifted at 0.5 units
                    // per second, capped at y=7. In its last 2 s the ally is moved once to x=33.5
                    // if it is still beyond 34, which also plays the sound only once.
                    if(triggeredWait>0f)
                    {
                        playerUnit.ResetMove();
                        playerUnit.swordSide = 1;
                        playerUnit.moveSide = 1;

                        if (playerUnit.position.y < 7f)
                        {
                            playerUnit.position.y += 0.5f * GreenTime.dt;
                            if(playerUnit.position.y>7f)
                            {
                                playerUnit.position.y = 7f;
                            }
                        }

                        if (triggeredWait < 2f && allyUnit.position.x > 34f)
                        {
                            allyUnit.position.x = 33.5f;
                            Sounds.PlaySound(SoundsEnum.ALLY_APPEAR);
                        }

                        triggeredWait -= GreenTime.dt;
                        // Arms phase 2 in the frame the countdown crosses zero. For example, with
                        // dt 0.02, the step from 0.01 to -0.01 sets triggered2Wait to 1.
                        if(triggeredWait<=0f)
                        {
                            triggered2Wait = 1f;
                        }
                    }else if(triggered2Wait>0f)
                    {
                        // Phase 2 sets the player's swirl to 0 and the ally's to 1 for 1 s, then
                        // gives phase 3 4 s.
                        playerUnit.SetSwirlState(0);
                        allyUnit.SetSwirlState(1);

                        triggered2Wait -= GreenTime.dt;
                        if(triggered2Wait<=0f)
                        {
                            triggered3Wait = 4f;
                        }

                        // If the player passes x=31.26, phases 2 and 3 are cleared and phase 4 is
                        // armed with 1 s, jumping straight to the final hold.
                        if(playerUnit.position.x>31.26f)
                        {
                            //stop
                            triggered2Wait = 0;
                            triggered3Wait = 0;
                            triggered4Wait = 1f;
                        }
                    }else if(triggered3Wait>0f)
                    {

                        // Phase 3 stops the ally, sets it to swirl 3 and lifts it at 0.5 units per
                        // second, capped at y=6. When it expires, the player gets swirl 3 and
                        // phase 4 gets 4 s.
                        playerUnit.SetSwirlState(1);
                        allyUnit.SetSwirlState(3);
                        allyUnit.ResetMove();



                        if (allyUnit.position.y < 6f)
                        {
                            allyUnit.position.y += 0.5f * GreenTime.dt;
                            if (allyUnit.position.y > 6f)
                            {
                                allyUnit.position.y = 6f;
                            }
                        }

                        triggered3Wait -= GreenTime.dt;
                        if(triggered3Wait<=0f)
                        {
                            triggered4Wait = 4f;
                            playerUnit.SetSwirlState(3);
                        }

                        if (playerUnit.position.x > 31.26f)
                        {
                            //stop
                            triggered2Wait = 0;
                            triggered3Wait = 0;
                            triggered4Wait = 1f;
                            playerUnit.SetSwirlState(3);
                        }

                    }else if(triggered4Wait>0f)
                    {
                        // Phase 4 is never decremented here, so once armed this hold repeats every
                        // frame. The player rises to y=7.9 facing right and the ally is kept at
                        // swirl 3, rising to y=6.
                        playerUnit.ResetMove();
                        playerUnit.swordSide = 1;
                        playerUnit.moveSide = 1;

                        if (playerUnit.position.y < 7.9f)
                        {
                            playerUnit.position.y += 0.5f * GreenTime.dt;
                            if (playerUnit.position.y > 7.9f)
                            {
                                playerUnit.position.y = 7.9f;
                            }
                        }

                        allyUnit.ResetMove();
                        allyUnit.SetSwirlState(3);

                        if (allyUnit.position.y < 6f)
                        {
                            allyUnit.position.y += 0.5f * GreenTime.dt;
                            if (allyUnit.position.y > 6f)
                            {
                                allyUnit.position.y = 6f;
                            }
                        }

                    }
                }else
                {
                    // Before the trigger, the cycle runs wait (swirl 0, 4 s), then try (swirl 1, 4
                    // s), then effect (swirl 2, 5 s), then waits again. Each phase arms the next
                    // when it reaches zero.
                    if (swirlWait > 0f)
                    {
                        playerUnit.SetSwirlState(0);
                        swirlWait -= GreenTime.dt;
                        if(swirlWait<=0f)
                        {
                            swirlTry = SWIRL_TIME_TRY;
                        }
                    }else if(swirlTry>0f)
                    {
                        playerUnit.SetSwirlState(1);
                        swirlTry -= GreenTime.dt;
                        if(swirlTry<=0f)
                        {
                            swirlEffective = SWIRL_TIME_EFFECT;
                        }
                    }else if(swirlEffective>0f)
                    {
                        playerUnit.SetSwirlState(2);
                        swirlEffective -= GreenTime.dt;
                        if (swirlEffective <= 0f)
                        {
                            swirlWait = SWIRL_TIME_WAIT;
                        }
                    }
                }
            }
            else
            {
                playerUnit.SetSwirlState(0);
            }
            UpdateAttack();
        }
    }

    public void UpdateAttack()
    {
        if (greenWeapon == GreenWeapon.STAFF)
        {
            // Every 0.1 s the staff offset jitters by up to ±0.01 on each axis and is clamped to
            // ±0.1. The staff therefore wanders in a small box around (0.5, 0, -0.1).
            weaponWaitTime -= GreenTime.dt;
            if (weaponWaitTime <= 0f)
            {
                weaponWaitTime = 0.1f;
                floatPos.x += Random.Range(-0.01f, 0.01f);
                floatPos.y += Random.Range(-0.01f, 0.01f);

                floatPos.x = Mathf.Max(floatPos.x, -0.1f);
                floatPos.x = Mathf.Min(floatPos.x, 0.1f);
                floatPos.y = Mathf.Max(floatPos.y, -0.1f);
                floatPos.y = Mathf.Min(floatPos.y, 0.1f);
            }

            weaponPos = new Vector3(0.5f, 0, -0.1f) + floatPos;
            weaponRot = Quaternion.identity;
        }
    }

    public override void GreenContact(GreenObject greenObj)
    {
        base.GreenContact(greenObj);

        if (greenObj.trait == GreenTrait.PLAYER && enemy)
        {
            // The player is dropped only once summed contact time exceeds 1 s. At 60 fps that
            // takes about 61 contact frames, and the next contact then drops the player.
            if (collisionTime > 1f)
            {
                (greenObj as UnitPlayer).DropUnit();
            }
            else
            {
                collisionTime += GreenTime.dt;
            }
        }
    }

    public override void DropUnit()
    {
        base.DropUnit();
        greenSmile = GreenSmile.BLUE_GONE;
        Sounds.PlaySound(SoundsEnum.FALLENEMY);

        // On defeat both units return to swirl 0, and the ally is halted and marked triggered. For
        // the rescue variant, triggered also stops UpdateGreenObject from raising moveLeft again.
        playerUnit.SetSwirlState(0);
        allyUnit.SetSwirlState(0);

        allyUnit.triggered = true;
        allyUnit.ResetMove();
        allyUnit.StopMoving();

        // Moves the first GEM in the level to one unit above this enemy. It also stores that
        // position as the gem's startPos.
        for (int i = 0; i < GreenLevelData.Get().greenObjects.Count; i++)
        {
            if (GreenLevelData.Get().greenObjects[i].trait == GreenTrait.GEM)
            {
                GreenGem gem = GreenLevelData.Get().greenObjects[i] as GreenGem;
                gem.position = position + Vector3.up;
                gem.startPos = gem.position;
                break;
            }
        }
    }


}
