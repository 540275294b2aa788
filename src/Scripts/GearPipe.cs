/*
 * A pipe that, on its first missile hit, switches on every gear gate and gear cannon whose trait2
 * matches its own, then plays a sound. Later hits change nothing, and every hit returns true.
 */
using UnityEngine;

public class GearPipe : GreenObject
{
    public bool on;

    public override bool MissleHit(GreenMissle gMissle)
    {
        if (!on)
        {
            foreach (GreenObject gObject in GreenLevelData.Get().greenObjects)
                if (gObject.trait == GreenObject.GreenTrait.GEAR_GATE && gObject.trait2 == trait2)
                    (gObject as GreenGearGate).Toggle(true);
                else if (gObject.trait == GreenObject.GreenTrait.GEAR_LASER && gObject.trait2 == trait2)
                    (gObject as GreenGearCannon).Toggle(true);
            on = true;
            Sounds.PlaySound(SoundsEnum.PIPE_HIT);
        }

        return true;
    }
}
