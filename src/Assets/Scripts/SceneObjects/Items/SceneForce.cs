/*
 * Keeps a force effect running: it is initialised once, then started again on every scene update.
 */
using UnityEngine;

public class SceneForce : SceneObject
{
    public ForceEffect forceEffect;

    public override void InitSceneObject()
    {
        base.InitSceneObject();
        forceEffect.InitPuffEffect();
    }
    public override void UpdateSceneObject()
    {
        base.UpdateSceneObject();
        forceEffect.StartPuffEffect();
    }
}
