/*
 * A bobbing key. When the player touches it, it hides, stops updating, and starts the hide
 * animation of every key gate whose trait2 matches its own.
 */
using UnityEngine;

public class GreenKey : GreenObject
{
    Vector3 startPos;

    public override void InitGreenObject()
    {
        base.InitGreenObject();
        startPos = position;
        contactSphere = true;
        radius = 0.8f * UnitUtils.PLAYER_RADIUS;
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
        position = startPos + 0.2f * GreenSinus.GetSin() * Vector3.up;
    }

    public override void GreenContact(GreenObject greenObj)
    {
        base.GreenContact(greenObj);
        if (greenObj.trait == GreenTrait.PLAYER)
        {
            visible = false;
            // Turning updates off also stops the bobbing.
            updated = false;
            foreach (GreenObject gObject in GreenLevelData.Get().greenObjects)
                if (gObject.trait == GreenTrait.KEY_GATE && gObject.trait2 == trait2)
                    (gObject as GreenKeyGate).HideKeyGate();
            Sounds.PlaySound(SoundsEnum.GEM);
        }
    }
}
