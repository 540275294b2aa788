/*
 * Once StarFalling is called, the star drops 2 units per second and jumps up 9 whenever y goes
 * below 3.5, so it loops between about 3.5 and 12.5.
 */
using UnityEngine;

public class GreenStar : GreenObject
{
    private bool starFalling;

    public void StarFalling()
    {
        starFalling = true;
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
        if (starFalling)
        {
            position.y -= 2f * GreenTime.dt;
            if (position.y < 3.5f)
            {
                position.y += 9f;
            }
        }
    }
}
