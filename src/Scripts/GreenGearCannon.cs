/*
 * A cannon that, while toggled on, fires a missile along its rotated up direction every 2.2
 * seconds, spawning it 0.7 units out at speed 5. The first shot comes an eighth of the charge
 * time, about 0.28 s, after it is first switched on.
 */
using UnityEngine;

public class GreenGearCannon : GreenObject
{
    public static float DEFAULT_CHARGE = 2.2f;
    float charge = DEFAULT_CHARGE / 8f;
    bool toogle;
    float hideIv;
    Vector3 moveVector;
    float missleSpeed = 5f;

    public override void InitGreenObject()
    {
        base.InitGreenObject();
        moveVector = rotation * Vector3.up;
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
        if (toogle)
        {
            charge -= GreenTime.dt;
            if (charge <= 0f)
            {
                // Adding rather than resetting keeps the leftover time, so shots stay evenly
                // spaced.
                charge += DEFAULT_CHARGE;
                GreenLevelData.Get().CreateMissles(this, GreenTrait2.MISSLE_CANNON, position + 0.7f * moveVector, missleSpeed * moveVector);
            }
        }
    }

    public void Toggle(bool toggle)
    {
        toogle = toggle;
    }
}
