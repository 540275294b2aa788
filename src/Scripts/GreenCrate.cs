/*
 * A circular crate that either scrolls left in a loop (LOOP_MOVE1) or, once DropCrate is called,
 * falls under gravity. Each frame its step is applied, and then every unit is told of that step
 * through BlockMoveAdjustment. While falling, the crate tests its circle against the edges of
 * every present object and breaks when it lands. A falling crate that meets a unit whose
 * horizontalEdgeDir is S hits that unit once.
 */
using UnityEngine;
using System.Collections.Generic;

public class GreenCrate : GreenObject
{
    public int sandDurability = 2;
    public Vector3 moveVector;
    bool drop;
    Vector3 lastMove = Vector3.zero;
    public static float MOVE_SPEED = 0.1f * UnitUtils.GRAV;

    public override void InitGreenObject()
    {
        base.InitGreenObject();
        contactSphere = true;
        // The radius is the horizontal distance from the centre to vertex 0, so the polygon is
        // treated as a circle of that size.
        radius = Mathf.Abs(position.x - vertecs[0].x);
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
        if (drop)
        {
            moveVector.x = 0f;
            // Gravity accumulates in moveVector.y every frame. lastMove keeps this frame's step
            // for the units' adjustment and for the edge test in CheckObjectCollision.
            moveVector.y -= GreenTime.dt * UnitUtils.GRAV;
            lastMove = GreenTime.dt * moveVector;
            MoveBlock(lastMove);
            for (int index = 0; index < GreenLevelData.Get().greenUnits.Count; index++)
                GreenLevelData.Get().greenUnits[index].BlockMoveAdjustment(this, lastMove);
            CheckObjectCollisions(GreenLevelData.Get().greenObjects);
        }
        else if (trait2 == GreenTrait2.LOOP_MOVE1)
        {
            moveVector.x = -MOVE_SPEED;
            lastMove = GreenTime.dt * moveVector;
            MoveBlock(lastMove);
            for (int index = 0; index < GreenLevelData.Get().greenUnits.Count; index++)
                GreenLevelData.Get().greenUnits[index].BlockMoveAdjustment(this, lastMove);
            if (position.x < -33f)
                MoveBlock(new Vector3(40f, 0f, 0f));
        }
   }

    public override void GreenContact(GreenObject greenObj)
    {
        base.GreenContact(greenObj);
    }

    public override void GreenCollision(GreenObject greenObj)
    {
        base.GreenContact(greenObj);
        // Only a falling crate with durability 2 can hit a unit. Dropping durability to 1 means
        // this happens at most once.
        if (drop && sandDurability == 2)
        {
            GreenUnit gUnit = greenObj as GreenUnit;
            if (gUnit != null && gUnit.horizontalEdgeDir == GreenEdge.EdgeDirection.S)
            {
                gUnit.ObjectHit(this);
                sandDurability = 1;
                Sounds.PlaySound(SoundsEnum.CRATE_PUFF);
            }
        }
    }

    public void CheckObjectCollisions(List<GreenObject> greenObjects)
    {
        foreach (GreenObject gObject in greenObjects)
            if (gObject != this && gObject.IsPresent() && CheckCollisionDistance(gObject))
                CheckObjectCollision(gObject);
    }

    public void CheckObjectCollision(GreenObject greenObject)
    {
        // The other object is treated as a polygon, and each edge is tested in turn. The last
        // vertex wraps back to vertex 0.
        for (int i = 0; i < greenObject.GetVerticesCount(); i++)
        {
            Vector3 edge = (i == greenObject.GetVerticesCount() - 1 ?
                greenObject.GetVertex(0) : greenObject.GetVertex(i + 1)) - greenObject.GetVertex(i);
            float edgeLength = edge.magnitude;
            edge = edge / edgeLength;
            // The normal is the edge direction turned 90 degrees counter-clockwise. distance is
            // the crate centre's offset along that normal, moveDot is this frame's step along it,
            // and overlap is how far the circle reaches past the edge line.
            Vector3 normal = new Vector3(-edge.y, edge.x, 0f);
            Vector3 fromVertex = position - greenObject.GetVertex(i);
            float distance = fromVertex.x * normal.x + fromVertex.y * normal.y;
            float moveDot = lastMove.x * normal.x + lastMove.y * normal.y;
            float overlap = radius - distance;
            // Only steps toward the edge count, with the circle within MRG of the edge line. The
            // penetration must be shallower than this frame's approach plus MRG, so only a
            // crossing made this frame passes. For example, moveDot -0.3 with overlap 0.2 passes
            // for any MRG above -0.1.
            if (moveDot <= 0 && overlap > -UnitUtils.MRG && moveDot + overlap < UnitUtils.MRG)
            {
                float backFactor = 0f;
                if (overlap >= 0)
                {
                    if (overlap < UnitUtils.MRGEDGE)
                        backFactor = 0f;
                    else if (moveDot < 0)
                        backFactor = -overlap / moveDot;
                    // backFactor rewinds the centre to where it first touched the edge line. For
                    // example, overlap 0.2 and moveDot -0.4 give a factor of 0.5, half a step
                    // back. Overlaps under MRGEDGE are not rewound.
                    Vector3 backMove = backFactor * lastMove;
                    Vector3 backPos = position - backMove;
                    float along = (backPos.x - greenObject.GetVertex(i).x) * edge.x + (backPos.y - greenObject.GetVertex(i).y) * edge.y;
                    // along is the rewound centre's position measured along the edge. The crate
                    // breaks only if that position lies within the edge's span, widened by the
                    // radius at both ends.
                    if (along + radius > 0 && edgeLength + radius > along)
                    {
                        sandDurability = 1;
                        active = false;
                        updated = false;
                        Sounds.PlaySound(SoundsEnum.CRATE_PUFF);
                    }
                }
            }
        }
    }

    public void DropCrate()
    {
        drop = true;
    }
}
