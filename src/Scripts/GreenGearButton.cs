/*
 * A button a unit presses by sliding along the edge from vertex 0 to vertex 1. A press does
 * several things: it switches on gear gates and gear cannons that share its trait2, flips every
 * timed laser gate, and toggles the player's slow gravity for BUTTON_GRAV buttons. A TIMED_SPEC
 * button then counts down 18.5 seconds, flips the timed laser gates back, and can be pressed
 * again.
 */
using UnityEngine;

public class GreenGearButton : GreenObject
{
    public static float TIMED_TIME = 18.5f;
    float timed = TIMED_TIME;
    public bool on;

    public override void InitGreenObject()
    {
        base.InitGreenObject();
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
        // The countdown only runs while the button is on, and timed is reset when it expires, so
        // each press gets the full 18.5 seconds.
        if (trait2 == GreenTrait2.TIMED_SPEC && on)
        {
            timed -= GreenTime.dt;
            if (timed <= 0)
            {
                on = false;
                timed = TIMED_TIME;
                foreach (GreenObject gObject in GreenLevelData.Get().greenObjects)
                    if (gObject.trait == GreenObject.GreenTrait.LASER_GATE)
                        if (gObject.trait2 == GreenTrait2.TIMED_SPEC || gObject.trait2 == GreenTrait2.TIMED_SPEC_OFF)
                            (gObject as GreenLaserGate).Toggle();
                Sounds.PlaySound(SoundsEnum.BUTTON);
            }
        }

    }

    public override void GreenCollision(GreenObject greenObj)
    {
        base.GreenContact(greenObj);
        GreenUnit gUnit = greenObj as GreenUnit;
        // The on flag blocks repeat presses. Only a TIMED_SPEC button clears it again; other
        // buttons stay on for the rest of the level.
        if (gUnit != null && !on && gUnit.slideEdgeDir == GreenEdge.GetEdgeDirection(vertecs[0], vertecs[1]))
        {
            foreach (GreenObject gObject in GreenLevelData.Get().greenObjects)
                if (gObject.trait == GreenTrait.GEAR_GATE && gObject.trait2 == trait2)
                    (gObject as GreenGearGate).Toggle(true);
                else if (gObject.trait == GreenTrait.GEAR_LASER && gObject.trait2 == trait2)
                    (gObject as GreenGearCannon).Toggle(true);
                else if (gObject.trait == GreenTrait.LASER_GATE)
                    if (gObject.trait2 == GreenTrait2.TIMED_SPEC || gObject.trait2 == GreenTrait2.TIMED_SPEC_OFF)
                        (gObject as GreenLaserGate).Toggle();
            if (trait2 == GreenTrait2.BUTTON_GRAV)
                GreenLevelData.Get().greenPlayer.slowGrav = !GreenLevelData.Get().greenPlayer.slowGrav;
            on = true;
            Sounds.PlaySound(SoundsEnum.BUTTON);
        }
    }
}
