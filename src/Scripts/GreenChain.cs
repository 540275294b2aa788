/*
 * A chain that holds up a crate. At init it links the first crate found below it within one player
 * radius horizontally. The first sword or missile hit breaks the chain, deactivates it and makes
 * that crate drop. Chains with LOOP_MOVE1 scroll left and wrap around.
 */
using UnityEngine;

public class GreenChain : GreenObject
{
    public int sandDurability = 2;
    GreenCrate greenCrate;


    public override void InitGreenObject()
    {
        base.InitGreenObject();
        onlyForMissle = true;
        // The search stops at the first match in list order. If no crate matches, greenCrate stays
        // null and breaking the chain drops nothing.
        foreach (GreenObject gObject in GreenLevelData.Get().greenObjects)
            if (gObject.trait == GreenObject.GreenTrait.CRATE && gObject != this &&
                Mathf.Abs((position - gObject.position).x) < UnitUtils.PLAYER_RADIUS && gObject.position.y < position.y)
            {
                greenCrate = gObject as GreenCrate;
                return;
            }
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
        if (trait2 == GreenTrait2.LOOP_MOVE1)
        {
            Vector3 moveVector = Vector3.zero;
            moveVector.x = -GreenCrate.MOVE_SPEED;
            Vector3 lastMove = GreenTime.dt * moveVector;
            MoveBlock(lastMove);
            // Past x = -33 the chain jumps 40 units right, to about x = 7, which is the same wrap
            // GreenCrate uses, so a looping chain and crate stay aligned.
            if (position.x < -33f)
                MoveBlock(new Vector3(40f, 0f, 0f));
        }
    }

    public override void SwordHit(GreenUnit gUnit)
    {
        base.SwordHit(gUnit);
        DestroyChain();
    }

    public override bool MissleHit(GreenMissle gMissle)
    {
        base.MissleHit(gMissle);
        DestroyChain();
        return true;
    }

    void DestroyChain()
    {
        // sandDurability 2 means intact. Setting it to 1 makes every later hit do nothing.
        if (sandDurability == 2)
        {
            Sounds.PlaySound(SoundsEnum.CHAIN_HIT);
            sandDurability = 1;
            active = false;
            updated = false;
            if (greenCrate != null) 
                greenCrate.DropCrate();
        }
    }
}
