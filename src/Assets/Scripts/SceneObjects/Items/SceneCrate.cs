/*
 * Hides a crate's sand sprite and plays a puff when the crate's sand durability changes to 1.
 */
using UnityEngine;

public class SceneCrate : SceneObject
{
    public tk2dBaseSprite sandSprite;
    public PuffEffect puffEffect;

    private GreenCrate crate;

    public override void InitSceneObject()
    {
        base.InitSceneObject();
        crate = this.greenObject as GreenCrate;
        puffEffect.InitPuffEffect();
    }

    public override void UpdateSceneObject()
    {
        base.UpdateSceneObject();
        // storedState starts at 2 and records every change, but only a change to 1 runs the
        // effect. For example, 2→1 puffs, while a later 1→0 is only recorded.
        if( storedState != crate.sandDurability)
        {
            if (crate.sandDurability == 1)
            {
                sandSprite.gameObject.SetActive(false);
                puffEffect.StartPuffEffect(crate.position - 3.05f * Vector3.forward, Quaternion.identity);
            }

            storedState = crate.sandDurability;
        }
    }

    private int storedState = 2;
}
