/*
 * Plays a puff at a brick's position the first time the brick stops being visible; the puffed flag
 * keeps it to one puff.
 */
using UnityEngine;
public class SceneBrick : SceneObject
{
    public tk2dSprite sandSprite;
    public PuffEffect puffEffect;

    private GreenBrick sand;
    private bool puffed;

    public override void InitSceneObject()
    {
        base.InitSceneObject();

        sand = this.greenObject as GreenBrick;
        puffEffect.InitPuffEffect();
    }

    public override void UpdateSceneObject()
    {

        base.UpdateSceneObject();
        if (!sand.visible && !puffed)
        {
            // The puff is placed 3.05 units toward -z from the brick.
            puffEffect.StartPuffEffect(sand.position - 3.05f * Vector3.forward, Quaternion.identity);
            puffed = true;
        }
    }
}
