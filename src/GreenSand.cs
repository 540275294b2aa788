/*
 * Implements a sand block that breaks in two stages: the first unit collision or missile hit
 * starts a one-second countdown, after which the block deactivates and stops updating. At init it
 * looks for other sand blocks centred next to each of its sides and disables its edge on that
 * side, so GreenUnit.CheckCollision skips the seam between them. When the block disappears, each
 * linked neighbour re-enables the edge that faced it. activeEdges and sandLinked are parallel
 * arrays indexed by edge.
 */
using UnityEngine;

public class GreenSand : GreenObject
{
    /// <summary>
    /// 2 means intact, 1 means crumbling, 0 means gone.
    /// </summary>
    public int sandDurability = 2;
    private float waitTime;

    private GreenSand[] sandLinked;

    public override void InitGreenObject()
    {
        base.InitGreenObject();
        activeEdges = new bool[vertecs.Count];
        sandLinked = new GreenSand[vertecs.Count];

        for (int i = 0; i < activeEdges.Length; i++)
        {
            activeEdges[i] = true;
            foreach (GreenObject gObj in GreenLevelData.Get().greenObjects)
                if (gObj.trait == GreenTrait.SAND && gObj != this)
                    if ((position + Quaternion.Euler(0, 0, i * -90f) * rotation * new Vector3(0, 0.64f, 0) - gObj.position).magnitude < 0.1f)
                    {
                        activeEdges[i] = false;
                        sandLinked[i] = (gObj as GreenSand);
                    }
        }
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
        // The countdown runs only while crumbling. Intact and gone blocks do nothing here.
        if (sandDurability == 1)
        {
            waitTime -= GreenTime.dt;
            if (waitTime <= 0.0f)
            {
                Sounds.PlaySound(SoundsEnum.SAND_PUFF);

                sandDurability = 0;
                active = false;
                updated = false;
                for (int i = 0; i < activeEdges.Length; i++)
                {
                    if (sandLinked[i] != null)
                        sandLinked[i].RemoveLinked(this);
                }
            }
        }
    }

    public override void GreenCollision(GreenObject greenObj)
    {
        base.GreenContact(greenObj);
        // Only the first hit starts the timer, so later collisions do not extend the one second.
        if (sandDurability == 2)
        {
            waitTime = 1.0f;
            sandDurability = 1;
            Sounds.PlaySound(SoundsEnum.SAND_BREAK);
        }
    }

    public override bool MissleHit(GreenMissle gMissle)
    {
        if (sandDurability == 2)
        {
            waitTime = 1.0f;
            sandDurability = 1;
            Sounds.PlaySound(SoundsEnum.SAND_BREAK);
        }
        return base.MissleHit(gMissle);
    }

    /// <summary>
    /// Every edge linked to the removed block is re-enabled, matched by reference.
    /// </summary>
    public void RemoveLinked(GreenSand greenSand)
    {
        for (int i = 0; i < activeEdges.Length; i++)
        {
            if (sandLinked[i] == greenSand)
            {
                activeEdges[i] = true;
                sandLinked[i] = null;
            }
        }
    }
}
