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
        radius = Mathf.Abs(position.x - vertecs[0].x);
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
        if (drop)
        {
            moveVector.x = 0f;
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
        for (int i = 0; i < greenObject.GetVerticesCount(); i++)
        {
            Vector3 canalPieceEdge = (i == greenObject.GetVerticesCount() - 1 ?
                greenObject.GetVertex(0) : greenObject.GetVertex(i + 1)) - greenObject.GetVertex(i);
            float moveDistance = canalPieceEdge.magnitude;
            canalPieceEdge = canalPieceEdge / moveDistance;
            Vector3 canalPieceNormEdge = new Vector3(-canalPieceEdge.y, canalPieceEdge.x, 0f);
            Vector3 rotmMove = position - greenObject.GetVertex(i);
            float startDistance = rotmMove.x * canalPieceNormEdge.x + rotmMove.y * canalPieceNormEdge.y;
            float projectedSlide = lastMove.x * canalPieceNormEdge.x + lastMove.y * canalPieceNormEdge.y;
            float dd = radius - startDistance;
            if (projectedSlide <= 0 && dd > -UnitUtils.MRG && projectedSlide + dd < 0 + UnitUtils.MRG)
            {
                float timeBefore = 0f;
                if (dd >= 0)
                {
                    if (dd < UnitUtils.MRGEDGE)
                        timeBefore = 0f;
                    else if (projectedSlide < 0)
                        timeBefore = -dd / projectedSlide;
                    Vector3 newMove = timeBefore * lastMove;
                    Vector3 pos = position - newMove;
                    float distanceFromEdge = (pos.x - greenObject.GetVertex(i).x) * canalPieceEdge.x + (pos.y - greenObject.GetVertex(i).y) * canalPieceEdge.y;
                    if (distanceFromEdge + radius > 0 && moveDistance + radius > distanceFromEdge)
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
