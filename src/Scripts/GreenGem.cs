/*
 * A bobbing gem the player collects by touch. Collecting it hides the gem, stops its updates,
 * increments the gem count and plays a sound.
 */
using UnityEngine;

public class GreenGem : GreenObject
{
    public Vector3 startPos;
    float timedEnd;

    public override void InitGreenObject()
    {
        base.InitGreenObject();
        startPos = position;
        contactSphere = true;
        radius = 1.2f * UnitUtils.PLAYER_RADIUS;
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
        position = startPos + 0.2f * GreenSinus.GetSin() * Vector3.up;
        // A GEM_END gem counts down two seconds after collection and then calls ChangeLevel(true).
        if (trait2 == GreenTrait2.GEM_END && timedEnd > 0f)
        {
            timedEnd -= GreenTime.dt;
            if (timedEnd <= 0f)
                GreenController.Get().ChangeLevel(true);
        }
    }

    public override void GreenContact(GreenObject greenObj)
    {
        base.GreenContact(greenObj);
        if (greenObj.trait == GreenTrait.PLAYER)
        {
            visible = false;
            updated = false;
            GreenLevelData.Get().IncrementGems();
            Sounds.PlaySound(SoundsEnum.GEM);
            if (trait2 == GreenTrait2.GEM_END)
            {
                timedEnd = 2f;
                // updates are turned back on only so that the countdown in UpdateGreenObject can
                // run; the gem itself stays hidden.
                updated = true;
            }
        }
    }
}
