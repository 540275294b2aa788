/*
 * A bobbing exit gate. The first player to touch it is captured: gravity is turned off, movement
 * is reset, a teleport effect starts, the time is recorded and the level counter advances, with an
 * ad played when the ad starter allows. From then on, each update draws the player toward the
 * gate, and one second later the level changes.
 */
using UnityEngine;

public class GreenGate : GreenObject
{
    Vector3 startPos;
    GreenObject playerObj;
    float waitTime;

    public override void InitGreenObject()
    {
        base.InitGreenObject();
        startPos = position;
        contactSphere = true;
        radius = UnitUtils.PLAYER_RADIUS;
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
        // The gate bobs 0.2 units around its start position, following the shared GreenSinus
        // value.
        position = startPos + 0.2f * GreenSinus.GetSin() * Vector3.up;
        if (playerObj != null)
        {
            // Lerp with 4*dt eases the player a fraction of the way toward the gate each frame,
            // offset by Vector3.back in depth.
            playerObj.position = Vector3.Lerp(playerObj.position, position + Vector3.back, 4f * GreenTime.dt);
            if (waitTime > 0f)
            {
                waitTime -= GreenTime.dt;
                if (waitTime <= 0f)
                    GreenController.Get().ChangeLevel(false);
            }
        }
    }

    public override void GreenContact(GreenObject greenObj)
    {
        base.GreenContact(greenObj);
        // Once playerObj is set, any repeat capture is blocked.
        if (playerObj == null && greenObj.trait == GreenTrait.PLAYER)
        {
            playerObj = greenObj;
            (playerObj as GreenUnit).useGrav = false;
            (playerObj as GreenUnit).ResetMove();
            waitTime = 1f;
            foreach (GreenObject gObject in GreenLevelData.Get().greenObjects)
                if (gObject.trait == GreenTrait.TELEPORT_EFFECT)
                {
                    (gObject as GreenTeleportEffect).TeleportHide(greenObj);
                    // Only the first teleport effect in the object list is used.
                    break;
                }
            GreenPrefs.UpdateTimeCount(GreenLevelData.Get().GetCurrentTime());
            GreenController.Get().IncrementLevel();
            if (GreenController.Get().adStarter.CheckPlayAd())
            {
                GreenController.Get().adStarter.JustPlayAd();
            }
        }
    }
}
