/*
 * Hides a pipe's liquid the first time the pipe turns on; triggered keeps this one-way.
 */
using UnityEngine;

public class ScenePipe : SceneObject
{
    public Transform liquidObject;

    private GearPipe gearPipe;
    private bool triggered = false;

    public override void InitSceneObject()
    {
        base.InitSceneObject();

        gearPipe = this.greenObject as GearPipe;
    }

    public override void UpdateSceneObject()
    {
        base.UpdateSceneObject();

        if (gearPipe.on && !triggered)
        {
            liquidObject.gameObject.SetActive(false);
            triggered = true;
        }
    }
}
