/*
 * A meteor that, with LOOP_MOVE2, follows a fixed loop chosen by region and carries units along
 * through BlockMoveAdjustment.
 */
using UnityEngine;

public class GreenMeteor : GreenObject
{
    public static float MOVE_SPEED = 0.1f * UnitUtils.GRAV;
    public Vector3 moveVector;
    Vector3 lastMove = Vector3.zero;

    public override void InitGreenObject()
    {
        base.InitGreenObject();
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
        if (trait2 == GreenTrait2.LOOP_MOVE2)
        {
            moveVector = Vector3.zero;
            float x1 = -9.5f;
            float x2 = 23f;
            float y1 = 4f;
            float y2 = -3f; 
            // The loop has four regions. Right of x2 = 23, the meteor rises to y1 = 4 and then
            // heads left. Between x1 = -9.5 and x2, it flies left while its height follows a sine
            // wave of amplitude 1 around y1, with three full waves over the 32.5-unit span. Left
            // of x1, it sinks to y2 = -3.
            if (position.x > x2)
            {
                if (position.y < y1)
                    moveVector.y = MOVE_SPEED;
                else
                    moveVector.x = -MOVE_SPEED;
                lastMove = GreenTime.dt * moveVector;
            }
            else if (position.x > x1)
            {
                Vector3 moveTo = position;
                moveTo.x -= GreenTime.dt * MOVE_SPEED;
                float w = x2 - x1;
                float r = Mathf.Sin(6f * Mathf.PI * (position.x - x1) / w);
                moveTo.y = y1 + r;
                lastMove = moveTo - position;
            }
            else if (position.y > y2)
            {
                moveVector.y = -MOVE_SPEED;
                lastMove = GreenTime.dt * moveVector;
            }
            else
            {
                // Once at y2 or below, it jumps in one step to x2 + 0.4 while starting to rise,
                // which re-enters the first region.
                moveVector.y = MOVE_SPEED;
                lastMove = GreenTime.dt * moveVector;
                lastMove.x = x2 - position.x + 0.4f;
            }
            MoveBlock(lastMove);
            for (int index = 0; index < GreenLevelData.Get().greenUnits.Count; index++)
                GreenLevelData.Get().greenUnits[index].BlockMoveAdjustment(this, lastMove);
            if (position.x < -33f)
                MoveBlock(new Vector3(40f, 0f, 0f));
        }

    }
}
