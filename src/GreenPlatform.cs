/*
 * Moves a platform each frame according to its trait2 setting: back and forth along one axis
 * around its start point, around a circle, or straight up once a unit triggers it. After each move
 * it passes the same displacement to every unit's BlockMoveAdjustment, so units touching the
 * platform are carried or pushed. InitGreenObject must run first because it records startPos and
 * chooses the radius and direction flags. SetOnOff and GreenCollision change the shared on flag
 * that gates all movement.
 */
using UnityEngine;
using static GreenObject;

public class GreenPlatform : GreenObject
{
    /// <summary>
    /// Speed in units per second, because every use multiplies it by GreenTime.dt.
    /// </summary>
    public static float MOVE_SPEED = 0.2f * UnitUtils.GRAV;
    /// <summary>
    /// Half the travel range, so a linear platform turns back once it passes startPos ± 4.
    /// </summary>
    public static float MOVE_RADIUS = 4.0f;

    private Vector3 startPos;
    private bool on = true;

    /// <summary>
    /// The shown code sets at most one of these four flags at a time, and reversals swap them in
    /// pairs. Circular and rising platforms leave all four false.
    /// </summary>
    private bool moveLeft;
    private bool moveRight;
    private bool moveUp;
    private bool moveDown;

    public Vector3 moveVector;
    /// <summary>
    /// Displacement applied this frame. Units receive the same vector, so they move exactly as far
    /// as the block.
    /// </summary>
    private Vector3 lastMove = Vector3.zero;

    private float moveRadius;
    private float moveAngle;

    public override void InitGreenObject()
    {
        base.InitGreenObject();
        // startPos is taken before any offset, so for circular platforms it is the circle's
        // centre.
        startPos = position;
        moveRadius = MOVE_RADIUS;
        // The NEAR variants halve the range to 2 units either side.
        if (trait2 == GreenTrait2.RIGHT_NEAR || trait2 == GreenTrait2.LEFT_NEAR || trait2 == GreenTrait2.UP_NEAR || trait2 == GreenTrait2.DOWN_NEAR)
            moveRadius = 0.5f * MOVE_RADIUS;
        else if (trait2 == GreenTrait2.PLATFORM_CIRCLE)
        {
            moveRadius = 1.2f * MOVE_RADIUS;
            // A radius of 4.8 at angle -π/2 gives lastMove = (0, -4.8), which places the platform
            // at the bottom of the circle.
            moveAngle = -Mathf.PI / 2.0f;
            lastMove.x = moveRadius * Mathf.Cos(moveAngle);
            lastMove.y = moveRadius * Mathf.Sin(moveAngle);
            MoveBlock(lastMove);
        }
        else if (trait2 == GreenTrait2.PLATFORM_CIRCLE2)
        {
            moveRadius = 1.2f * MOVE_RADIUS;
            // CIRCLE2 starts at +π/2, at (0, 4.8), opposite its partner.
            moveAngle = Mathf.PI / 2.0f;
            lastMove.x = moveRadius * Mathf.Cos(moveAngle);
            lastMove.y = moveRadius * Mathf.Sin(moveAngle);
            MoveBlock(lastMove);
        }
        else if (trait2 == GreenTrait2.PLATFORM_RISING)
        {
            // Rising platforms stay off and skip the direction flags until GreenCollision switches
            // them on.
            on = false;
            return;
        }
        if (trait2 == GreenTrait2.RIGHT || trait2 == GreenTrait2.RIGHT_NEAR) moveRight = true;
        else if (trait2 == GreenTrait2.LEFT || trait2 == GreenTrait2.LEFT_NEAR) moveLeft = true;
        else if (trait2 == GreenTrait2.UP || trait2 == GreenTrait2.UP_NEAR) moveUp = true;
        else if (trait2 == GreenTrait2.DOWN || trait2 == GreenTrait2.DOWN_NEAR) moveDown = true;
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
        if (on)
        {
            if (trait2 == GreenTrait2.PLATFORM_CIRCLE || trait2 == GreenTrait2.PLATFORM_CIRCLE2)
            {
                // The angle falls by 0.5 rad/s, so one full loop takes about 12.6 s.
                moveAngle -= 0.5f * GreenTime.dt;
                // Seeding from position keeps z, so after subtracting position the displacement
                // has zero z and only x and y change.
                lastMove = position;
                lastMove.x = moveRadius * Mathf.Cos(moveAngle) + startPos.x;
                lastMove.y = moveRadius * Mathf.Sin(moveAngle) + startPos.y;
                lastMove -= position;
                MoveBlock(lastMove);
                for (int i = 0; i < GreenLevelData.Get().greenUnits.Count; i++)
                {
                    GreenLevelData.Get().greenUnits[i].BlockMoveAdjustment(this, lastMove);
                }
                return;
            }
            if (trait2 == GreenTrait2.PLATFORM_RISING)
            {
                // The platform rises until y reaches 22. After that neither branch runs and it
                // stays put.
                if (on && position.y < 22.0f)
                {
                    lastMove = GreenTime.dt * MOVE_SPEED * Vector3.up;
                    MoveBlock(lastMove);
                    for (int i = 0; i < GreenLevelData.Get().greenUnits.Count; i++)
                    {
                        GreenLevelData.Get().greenUnits[i].BlockMoveAdjustment(this, lastMove);
                    }
                    return;
                }
            }
            else
            {
                // Velocity is rebuilt from the flags each frame and lies on one axis only.
                moveVector = Vector3.zero;
                if (moveLeft) moveVector.x = -MOVE_SPEED;
                else if (moveRight) moveVector.x = MOVE_SPEED;
                else if (moveDown) moveVector.y = -MOVE_SPEED;
                else if (moveUp) moveVector.y = MOVE_SPEED;

                lastMove = GreenTime.dt * moveVector;
                MoveBlock(lastMove);
                for (int i = 0; i < GreenLevelData.Get().greenUnits.Count; i++)
                {
                    GreenLevelData.Get().greenUnits[i].BlockMoveAdjustment(this, lastMove);
                }

                // Reversal is checked after the move, so the platform can overshoot the bound by
                // up to one frame's step before turning.
                if (moveLeft && position.x < startPos.x - moveRadius)
                {
                    moveRight = true;
                    moveLeft = false;
                }
                else if (moveRight && position.x > startPos.x + moveRadius)
                {
                    moveRight = false;
                    moveLeft = true;
                }
                else if (moveUp && position.y > startPos.y + moveRadius)
                {
                    moveUp = false;
                    moveDown = true;
                }
                else if (moveDown && position.y < startPos.y - moveRadius)
                {
                    moveDown = false;
                    moveUp = true;
                }
            }
        }
    }

    public void SetOnOff(bool onOff)
    {
        on = onOff;
    }

    public override void GreenCollision(GreenObject greenObj)
    {
        base.GreenCollision(greenObj);
        // A rising platform starts only when a unit collides while the unit's slide edge direction
        // matches the direction of the platform's first edge, vertecs[0] to vertecs[1].
        if (trait2 == GreenTrait2.PLATFORM_RISING)
        {
            GreenUnit gUnit = greenObj as GreenUnit;
            if (gUnit != null)
                if (!on)
                    if (gUnit.slideEdgeDir == GreenEdge.GetEdgeDirection(vertecs[0], vertecs[1]))
                        on = true;
        }
    }
}
