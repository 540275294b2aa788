/*
 * Makes the object a contact sphere of player radius. The armory variant also scrolls left at 2
 * units per second and jumps forward 81 units once x drops below -25, to about 56.
 */
using UnityEngine;

public class GreenSourcer : GreenObject
{
    public override void InitGreenObject()
    {
        base.InitGreenObject();
        contactSphere = true;
        radius = 1.0f * UnitUtils.PLAYER_RADIUS;
    }
    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
        if (trait == GreenTrait.SOURCER_ARMORY)
        {
            position = position + 2.0f * GreenTime.dt * Vector3.left;
            if (position.x < -25.0f)
            {
                position.x += 81.0f;
            }
        }
    }

    public override void GreenContact(GreenObject greenObj)
    {
        base.GreenContact(greenObj);
    }
}
