/*
 * With LAVA_RISING, the lava climbs one unit per second until it reaches y = 40, and it drops the
 * player whenever they overlap it.
 */
using UnityEngine;

public class GreenLava : GreenObject
{
    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
        if (trait2 == GreenTrait2.LAVA_RISING)
        {
            if (position.y < 40f)
                MoveBlock(GreenTime.dt * 1f * Vector3.up);
            if (GreenLogics.CheckStaticCollision(GreenLevelData.Get().greenPlayer, this))
                GreenLevelData.Get().greenPlayer.DropUnit();
        }

    }
}
