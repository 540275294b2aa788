/*
 * Hides a chain's sand sprite and plays a puff at the chain's position when its sand durability
 * changes to 1.
 */
using UnityEngine;

public class SceneRope : SceneObject
{
    public tk2dSprite sandSprite;
    public PuffEffect puffEffect;

    private GreenChain chain;

    public override void InitSceneObject()
    {
        base.InitSceneObject();
        chain = this.greenObject as GreenChain;
        puffEffect.InitPuffEffect();
    }

    public override void UpdateSceneObject()
    {
        base.UpdateSceneObject();
        // storedState starts at 2 and records every change, but only the change to 1 runs the
        // effect. For example, 2→1 puffs, while 1→0 does not.
        if (storedState != chain.sandDurability)
        {
            if (chain.sandDurability == 1)
            {
                sandSprite.gameObject.SetActive(false);
                puffEffect.StartPuffEffect(chain.position - 3.05f * Vector3.forward, Quaternion.identity);
            }

            storedState = chain.sandDurability;
        }
    }

    private int storedState = 2;
}
