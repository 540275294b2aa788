/*
 * A one-shot lever linked at init to the nearest platform, which it switches off. The first player
 * touch switches that platform on for good and plays the lever sound.
 */
using UnityEngine;

public class GreenLeaver : GreenObject
{
    public bool on;
    GreenPlatform gPlatform;

    public override void InitGreenObject()
    {
        base.InitGreenObject();
        contactSphere = true;
        radius = 0.8f * UnitUtils.PLAYER_RADIUS;
        // Each platform is compared by distance from the lever, keeping the closer one.
        for (int i = 0; i < GreenLevelData.Get().greenObjects.Count; i++)
            if (GreenLevelData.Get().greenObjects[i].trait == GreenObject.GreenTrait.PLATFORM)
                if (gPlatform == null || (GreenLevelData.Get().greenObjects[i].position - position).magnitude <
                    (gPlatform.position - position).magnitude)
                    gPlatform = GreenLevelData.Get().greenObjects[i] as GreenPlatform;
        // This needs at least one PLATFORM in the level, since gPlatform is used here directly.
        gPlatform.SetOnOff(false);
    }

    public override void GreenContact(GreenObject greenObj)
    {
        base.GreenContact(greenObj);
        if (!on && greenObj.trait == GreenTrait.PLAYER)
        {
            on = true;
            gPlatform.SetOnOff(on);
            Sounds.PlaySound(SoundsEnum.LEAVER);
        }
    }
}
