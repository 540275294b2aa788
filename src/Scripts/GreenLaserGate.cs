/*
 * A laser barrier that blinks by toggling its visibility and, while visible, drops any unit inside
 * its shape. The default cycle is 2 s and FAST is 1 s. CONSTANT and the TIMED_SPEC gates never
 * count down and change only when a gear button calls Toggle. TIMED_SPEC_OFF starts hidden.
 */
using UnityEngine;

public class GreenLaserGate : GreenObject
{
    public static bool soundPlayed;
    public static float SLOW = 2f;
    public static float FAST = 1f;
    public static float VERY_FAST = 0.5f;
    float timeMax;
    int stage;
    float waitTime = SLOW;

    public override void InitGreenObject()
    {
        base.InitGreenObject();
        timeMax = SLOW;
        if (trait2 == GreenTrait2.FAST)
            timeMax = FAST;
        if (trait2 == GreenTrait2.CUSTOM_AW)
        {
            stage = 0;
            timeMax = VERY_FAST;
        }
        if (trait2 == GreenTrait2.TIMED_SPEC_OFF)
            visible = false;
        waitTime = timeMax;
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
        // The non-blinking types never reduce waitTime, so the toggle below never fires for them.
        if (trait2 != GreenTrait2.CONSTANT && trait2 != GreenTrait2.TIMED_SPEC && trait2 != GreenTrait2.TIMED_SPEC_OFF)
            waitTime -= GreenTime.dt;
        if (waitTime < 0f)
        {
            // Adding timeMax keeps any overshoot, so blinks stay on schedule.
            waitTime += timeMax;
            Toggle();
        }
        if (visible)
            foreach (GreenUnit unit in GreenLevelData.Get().greenUnits)
                CheckUnitPresence(unit);
    }

    public void Toggle()
    {
        // soundPlayed is static, so the laser sound plays only on the first hidden-to-visible
        // switch of any gate.
        if (!visible && !soundPlayed)
        {
            Sounds.PlaySound(SoundsEnum.LASERGATE);
            soundPlayed = true;
        }
        visible = !visible;
        if (trait2 == GreenTrait2.TIMED_SPEC)
            Sounds.PlaySound(SoundsEnum.GEARS);
        // The CUSTOM_AW pattern depends on order: waitTime is topped up before Toggle changes
        // timeMax. Each change therefore affects the gap after next, and a cycle of eight toggles
        // has six 0.5 s gaps followed by two 2 s gaps.
        if (trait2 == GreenTrait2.CUSTOM_AW)
        {
            stage++;
            if (stage == 6)
            {
                timeMax = SLOW;
            }
            else if (stage == 8)
            {
                timeMax = VERY_FAST;
                stage = 0;
            }
        }
    }

    void CheckUnitPresence(GreenUnit unit)
    {
        // The unit's centre is tested first, then its four corners at plus or minus radius. The
        // first point inside the gate's shape drops the unit, and the return stops further drops.
        if (unit.IsPresent() && CheckCollisionDistance(unit))
        {
            if (CheckPointCollision(unit.position))
            {
                unit.DropUnit();
                return;
            }

            if (CheckPointCollision(unit.position + new Vector3(unit.radius, unit.radius, 0f)))
            {
                unit.DropUnit();
                return;
            }

            if (CheckPointCollision(unit.position + new Vector3(-unit.radius, -unit.radius, 0f)))
            {
                unit.DropUnit();
                return;
            }

            if (CheckPointCollision(unit.position + new Vector3(-unit.radius, unit.radius, 0f)))
            {
                unit.DropUnit();
                return;
            }

            if (CheckPointCollision(unit.position + new Vector3(unit.radius, -unit.radius, 0f)))
            {
                unit.DropUnit();
                return;
            }
        }
    }
}
