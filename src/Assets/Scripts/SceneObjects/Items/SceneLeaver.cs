/*
 * Switches a lever's sprite to its on look and shifts it 0.1 along x once the lever turns on.
 */
using UnityEngine;

public class SceneLeaver : SceneObject
{
    public tk2dBaseSprite baseSprite;

    private GreenLeaver greenLeaver;
    private bool triggered = false;

    public override void InitSceneObject()
    {
        base.InitSceneObject();

        greenLeaver = this.greenObject as GreenLeaver;
    }

    public override void UpdateSceneObject()
    {
        base.UpdateSceneObject();
        // This is one-way: triggered is never cleared, so the sprite never switches back.
        if (greenLeaver.on && !triggered)
        {
            triggered = true;
            baseSprite.SetSprite("switchRed_right");
            baseSprite.transform.localPosition = new Vector3(0.1f, 0, 0);
        }
    }
}
