/*
 * Destructible bricks that track which of their edges touch a neighbouring brick. At init, each
 * edge that touches another brick is marked inactive and linked to that brick. A sword hit hides
 * the brick and tells each linked neighbour to reactivate the shared edge.
 */
using UnityEngine;

public class GreenBrick : GreenObject
{
    float waitTime;
    GreenBrick[] sandLinked;

    public override void InitGreenObject()
    {
        base.InitGreenObject();
        // The edge count equals the vertex count, and both arrays are indexed by edge.
        activeEdges = new bool[vertecs.Count];
        sandLinked = new GreenBrick[vertecs.Count];
        for (int edgeIndex = 0; edgeIndex < activeEdges.Length; edgeIndex++)
        {
            activeEdges[edgeIndex] = true;
            foreach (GreenObject greenObject in GreenLevelData.Get().greenObjects)
                if (greenObject.trait == GreenTrait.BRICK && greenObject != this)
                    if ((position + Quaternion.Euler(0, 0, edgeIndex * -90) * rotation * new Vector3(0, 0.7f, 0) - greenObject.position).magnitude < 0.1f)
                    {
                        activeEdges[edgeIndex] = false;
                        sandLinked[edgeIndex] = greenObject as GreenBrick;
                    }
        }
    }

    public void RemoveLinked(GreenBrick greenSand)
    {
        for (int edgeIndex = 0; edgeIndex < activeEdges.Length; edgeIndex++)
            if (sandLinked[edgeIndex] == greenSand)
            {
                activeEdges[edgeIndex] = true;
                sandLinked[edgeIndex] = null;
            }
    }

    public override void SwordHit(GreenUnit gUnit)
    {
        base.SwordHit(gUnit);
        DestroyBrick();
    }

    void DestroyBrick()
    {
        active = false;
        visible = false;
        updated = false;
        Sounds.PlaySound(SoundsEnum.CRATE_PUFF);
        // Unlinking from both sides reopens the neighbour's facing edge, so it is treated as
        // exposed from then on.
        for (int edgeIndex = 0; edgeIndex < activeEdges.Length; edgeIndex++)
            if (sandLinked[edgeIndex] != null)
                sandLinked[edgeIndex].RemoveLinked(this);
    }
}
