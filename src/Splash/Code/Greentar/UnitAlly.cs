/*
 * Drives a friendly unit whose behaviour is set once in InitGreenObject by its trait2 variant. The
 * captured variant waits on a green-key gear gate, the help variant waits on a red-key gate, the
 * rescue variant walks until raised or swirled, and the end variant slides to a spaceship. Init
 * caches the gate or spaceship from GreenLevelData and clears triggered. UpdateGreenObject then
 * polls that object each frame, sets triggered and waitMove delays, and raises the moveLeft or
 * moveRight flags. MoveUnit turns those flags into moveVector only after waitMove has run down.
 * Other code can halt the unit through StopMoving or the public triggered field.
 */
using UnityEngine;

public class UnitAlly : GreenUnit
{
    /// <summary>
    /// Starts true, so a unit with no matching variant counts as already released. The captured,
    /// help, rescue and end variants reset it to false in InitGreenObject, and UnitBlue sets it to
    /// true directly.
    /// </summary>
    public bool triggered = true;
    /// <summary>
    /// Seconds left before MoveUnit may act on the move flags. UpdateGreenObject counts it down by
    /// GreenTime.dt, so it can end slightly below zero.
    /// </summary>
    private float waitMove;
    private bool moveLeft;
    private bool moveRight;
    /// <summary>
    /// Set on the help variant's first edge contact, so that the next such contact while moving
    /// right jumps instead of pausing again.
    /// </summary>
    private bool trigger2;

    /// <summary>
    /// Gate whose toogle flag releases the captured or help variant. It stays null for the other
    /// variants, and the captured and help branches read it without a null check, so those variants
    /// need a matching gate in the level.
    /// </summary>
    private GreenGearGate gateTrigger;
    private GreenSpaceship spaceship;

    public override void InitGreenObject()
    {
        base.InitGreenObject();

        radius = UnitUtils.PLAYER_RADIUS;
        jumpMag = 9f * UnitUtils.JUMP_MUL;
        maxSpeed = 2f * UnitUtils.SPEED_MUL;

        greenSmile = GreenSmile.ALLY_SMILE;

        // Captured variant moves slowly and looks sad until the first GEAR_GATE tagged KEY_GREEN
        // opens. The loop keeps only the first match, and the as-cast gives null if that object is
        // not a GreenGearGate.
        if (trait2 == GreenTrait2.ALLY_CAPTURED)
        {
            greenSmile = GreenSmile.ALLY_SAD;
            maxSpeed = 0.7f * UnitUtils.SPEED_MUL;
            triggered = false;
            for (int i = 0; i < GreenLevelData.Get().greenObjects.Count; i++)
            {
                if(GreenLevelData.Get().greenObjects[i].trait==GreenTrait.GEAR_GATE&&
                    GreenLevelData.Get().greenObjects[i].trait2 == GreenTrait2.KEY_GREEN)
                {
                    gateTrigger = GreenLevelData.Get().greenObjects[i] as GreenGearGate;
                    break;
                }
            }
        }
        else if (trait2 == GreenTrait2.ALLY_HELP)
        {
            // Help variant waits instead on the first KEY_RED gear gate and moves at 1.5 times
            // SPEED_MUL once released.
            greenSmile = GreenSmile.ALLY_SMILE;
            maxSpeed = 1.5f * UnitUtils.SPEED_MUL;
            triggered = false;
            for (int i = 0; i < GreenLevelData.Get().greenObjects.Count; i++)
            {
                if (GreenLevelData.Get().greenObjects[i].trait == GreenTrait.GEAR_GATE &&
                    GreenLevelData.Get().greenObjects[i].trait2 == GreenTrait2.KEY_RED)
                {
                    gateTrigger = GreenLevelData.Get().greenObjects[i] as GreenGearGate;
                    break;
                }
            }
        }
        else if(trait2 == GreenTrait2.ALLY_RESCURE)
        {
            // The rescue variant has no trigger object. Its walking is driven entirely by its
            // height and swirl state in UpdateGreenObject.
            maxSpeed = 0.5f * UnitUtils.SPEED_MUL;
            triggered = false;
        }
        else if (trait2 == GreenTrait2.ALLY_END)
        {
            // Takes the first level object whose trait2 is also ALLY_END as the spaceship, so the
            // ship and this ally share that tag.
            for (int i = 0; i < GreenLevelData.Get().greenObjects.Count; i++)
            {
                if (GreenLevelData.Get().greenObjects[i].trait2 == GreenTrait2.ALLY_END)
                {
                    spaceship = GreenLevelData.Get().greenObjects[i] as GreenSpaceship;
                    break;
                }
            }
            triggered = false;
        }
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();

        // This countdown runs for every variant before the per-variant logic, so a delay set in
        // this frame first decreases on the next frame.
        if (waitMove > 0f)
        {
            waitMove -= GreenTime.dt;
        }

        if (trait2 == GreenTrait2.ALLY_CAPTURED)
        {
            if (!triggered)
            {
                // On release the ally smiles and is set to walk left, but MoveUnit holds it still
                // until the 5 s waitMove has passed.
                if (gateTrigger.toogle)
                {
                    triggered = true;
                    waitMove = 5f;
                    greenSmile = GreenSmile.ALLY_SMILE;
                    moveLeft = true;
                }
            }else
            {
                if(moveLeft)
                {
                    // Once x drops below -27, the walk ends. ResetMove stops the motion and
                    // clearing the flag stops MoveUnit pushing left again.
                    if(position.x<-27f)
                    {
                        ResetMove();
                        moveLeft = false;
                    }
                }
            }
        }
        else if (trait2 == GreenTrait2.ALLY_HELP)
        {
            // The whole help branch is skipped while a wait is pending, so both the gate poll and
            // the edge checks pause during each 2 s delay.
            if (waitMove <= 0f)
            {
                if (!triggered)
                {
                    if (gateTrigger.toogle)
                    {
                        triggered = true;
                        waitMove = 2f;
                        greenSmile = GreenSmile.ALLY_SMILE;
                        moveRight = true;
                    }
                }
                else
                {
                    bool edgeTrigger = false;
                    // edgeTrigger holds only when the horizontal edge direction is N and some
                    // vertical edge is present. The first such frame adds a 2 s pause; later such
                    // frames while moving right set jumpVector.
                    if (horizontalEdgeDir == GreenEdge.EdgeDirection.N)
                    {
                        if (verticalEdgeDir != GreenEdge.EdgeDirection.N)
                        {
                            edgeTrigger = true;
                        }
                    }
                    if (moveRight)
                    {
                        if (edgeTrigger)
                        {
                            if (!trigger2)
                            {
                                waitMove = 2f;
                                trigger2 = true;
                            }else
                            {
                                //Jump
                                jumpVector = jumpMag * Vector3.up;
                            }
                        }
                    }
                }
            }
        }
        else if(trait2 == GreenTrait2.ALLY_RESCURE)
        {
            // Walks left only while below y=6 and not triggered. UnitBlue lifts the ally up to y=6
            // and sets triggered on its drop, and either one ends the walk.
            if (position.y < 6f && !triggered)
            {
                moveLeft = true;
            }else
            {
                moveLeft = false;
            }

            // A swirl state of 2 or more (UnitBlue sets 3) clears both move flags and shows the
            // sad face. It runs after the height check, so it overrides that check in the same
            // frame.
            if(swirlState>=2)
            {
                moveLeft = false;
                moveRight = false;
                greenSmile = GreenSmile.ALLY_SAD;
            }else
            {
                greenSmile = GreenSmile.ALLY_SMILE;
            }
        }else if(trait2 == GreenTrait2.ALLY_END)
        {
            if(!triggered)
            {
                // Slides right at one unit per second by writing position directly, without going
                // through MoveUnit. Starting 2 units left of the ship, it boards after about 2 s,
                // and triggered keeps BoardUnit to a single call.
                if(position.x<spaceship.position.x)
                {
                    position.x += GreenTime.dt;
                }
                if(position.x>=spaceship.position.x)
                {
                    spaceship.BoardUnit(this);
                    triggered = true;
                }
            }
        }
    }

    public void StopMoving()
    {
        // Clears only the direction flags; waitMove, triggered and trigger2 keep their values.
        moveLeft = false;
        moveRight = false;
    }

    public override void MoveUnit()
    {
        if (IsPresent())
        {
            if(waitMove<=0f)
            {
                // If both flags are set, left wins. swordSide and moveSide follow the chosen
                // direction.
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
    }

    public override void UpdateRotation()
    {
        if (active)
        {
            // On an edge of direction N the unit aligns to slideHorizonV. On a vertical edge it
            // turns -90° or 90° depending on the sign of slideVerticalV.y; otherwise it stands
            // upright. An inactive unit spins instead at -200° per second.
            if (horizontalEdgeDir == GreenEdge.EdgeDirection.N)
            {
                rotationTarget = GreenLogics.GetSlideQuaternion(slideHorizonV);
            }
            else if (verticalEdgeDir != GreenEdge.EdgeDirection.N)
            {
                rotationTarget = GreenLogics.GetSlideQuaternion(slideVerticalV, slideVerticalV.y > 0f ? -90f : 90f);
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

        base.UpdateRotation();
    }

    /// <summary>
    /// The empty body means the base SwordHit is not run for this unit.
    /// </summary>
    public override void SwordHit(GreenUnit gUnit)
    {
    }
}
