/*
 * A gate that slides 0.9 units along its rotated down direction when toggled on, and back when
 * toggled off, taking one second each way. hideIv tracks progress from closed to open.
 */
using UnityEngine;

public class GreenGearGate : GreenObject
{
    public static bool soundPlayed;
    public bool toogle;
    bool malfunction;
    float hideIv; // 0 closed - 1 opened
    float mag = 0.9f;
    Vector3 moveVector;

    public override void InitGreenObject()
    {
        base.InitGreenObject();
        moveVector = rotation * Vector3.up;
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
        if (!malfunction)
        {
            if (toogle && hideIv < 1f)
            {
                float incr = GreenTime.dt;
                hideIv += incr;
                if (hideIv > 1)
                {
                    // The last step is clipped. For example, from 0.9 with dt 0.2, hideIv would
                    // reach 1.1, so incr becomes 0.1 and the gate stops exactly at full travel.
                    incr -= hideIv - 1;
                    hideIv = 1;
                }
                MoveBlock(-1f * incr * mag * moveVector);
            }
            else if (!toogle && hideIv > 0f)
            {
                float incr = GreenTime.dt;
                hideIv -= incr;
                if (hideIv < 0)
                {
                    incr += hideIv;
                    hideIv = 0;
                }
                MoveBlock(incr * mag * moveVector);
            }
        }
    }

    public void Toggle(bool toggle)
    {
        toogle = toggle;
        malfunction = false;
        // soundPlayed is static and shared by all gates, so only the first toggle among them plays
        // the gears sound.
        if (!soundPlayed)
        {
            Sounds.PlaySound(SoundsEnum.GEARS);
            soundPlayed = true;
        }
    }
}
