/*
 * A spinning laser disc that swings back and forth along a fixed axis. It spins at 200 degrees per
 * second. moveDist tracks its signed offset from the start, and the direction flips once that
 * offset passes moveRadius.
 */
using UnityEngine;

public class GreenLaserCircle : GreenObject
{
    public static float MOVE_SPEED = 0.4f * UnitUtils.GRAV;
    public static float MOVE_RADIUS = 4f;
    public Vector3 moveVector;
    bool moveLeft, moveRight;
    float moveRadius;
    float moveDist;
    Vector3 lastMove = Vector3.zero;
    bool on = true;
    float currentAngle;

    public override void InitGreenObject()
    {
        base.InitGreenObject();
        contactSphere = true;
        radius = 3f * UnitUtils.PLAYER_RADIUS;
        if (trait == GreenTrait.CIRCLE_LASER_SMALL)
            radius = 1.5f * UnitUtils.PLAYER_RADIUS;
        // The swing radius is 4 units. The NEAR variants use 2.8 and also move 30% slower.
        moveRadius = MOVE_RADIUS;
        // moveVector is taken from the placed rotation before spinning begins, so the swing axis
        // stays fixed even though rotation is overwritten every update.
        moveVector = rotation * (MOVE_SPEED * Vector3.right);
        if (trait2 == GreenTrait2.RIGHT_NEAR || trait2 == GreenTrait2.LEFT_NEAR)
        {
            moveRadius = 0.7f * MOVE_RADIUS;
            moveVector = 0.7f * moveVector;
        }
        if (trait2 == GreenTrait2.RIGHT || trait2 == GreenTrait2.RIGHT_NEAR)
            moveRight = true;
        else if (trait2 == GreenTrait2.LEFT || trait2 == GreenTrait2.LEFT_NEAR)
            moveLeft = true;
        // Because moveDist starts at 0, a RIGHT disc travels 4 units right, then 8 left, then 8
        // right, swinging between -4 and +4 around its start. A trait2 that sets neither direction
        // leaves lastMove at zero, so the disc only spins.
        moveDist = 0f;
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
        currentAngle += 200f * GreenTime.dt;
        rotation = Quaternion.Euler(0f, 0f, currentAngle);
        if (on)
        {
            if (moveLeft)
            {
                lastMove = GreenTime.dt * -moveVector;
                moveDist -= lastMove.magnitude;
            }
            else if (moveRight)
            {
                lastMove = GreenTime.dt * moveVector;
                moveDist += lastMove.magnitude;
            }
            MoveBlock(lastMove);
            if (moveLeft && moveDist < -moveRadius)
            {
                moveRight = true;
                moveLeft = false;
            }
            else if (moveRight && moveDist > moveRadius)
            {
                moveRight = false;
                moveLeft = true;
            }
        }
    }
}
