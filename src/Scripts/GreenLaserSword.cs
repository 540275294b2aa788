/*
 * A sword pickup that hides itself, stops updating and equips the player's sword on touch. An
 * ordinary sword bobs like the other pickups.
 */
using UnityEngine;

public class GreenLaserSword : GreenObject
{
    public Vector3 startPos;

    public override void InitGreenObject()
    {
        base.InitGreenObject();
        startPos = position;
        contactSphere = true;
        radius = 1f * UnitUtils.PLAYER_RADIUS;
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
        // A SWORD_ARMORY sword falls one unit per second, and below y = -5 it jumps up 15 units,
        // so it repeats its fall endlessly.
        if (trait == GreenTrait.SWORD_ARMORY)
        {
            position += GreenTime.dt * Vector3.down;
            if (position.y < -5f)
                position.y += 15f;
        }
        else
        {
            position = startPos + 0.2f * GreenSinus.GetSin() * Vector3.up;
        }
    }

    public override void GreenContact(GreenObject greenObj)
    {
        base.GreenContact(greenObj);
        if (greenObj.trait == GreenTrait.PLAYER)
        {
            visible = false;
            updated = false;
            Sounds.PlaySound(SoundsEnum.PICK_ITEM);
            (greenObj as UnitPlayer).SetWeapon(GreenUnit.GreenWeapon.SWORD);
        }
    }
}
