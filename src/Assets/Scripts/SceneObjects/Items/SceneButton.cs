/*
 * Moves the button's top part between a pressed position and a raised position whenever the
 * button's on state flips.
 */
using UnityEngine;

public class SceneButton : SceneObject
{
    public Transform buttonObject;
    private GreenGearButton gearButton;
    private bool triggered = false;

    public override void InitSceneObject()
    {
        base.InitSceneObject();

        gearButton = this.greenObject as GreenGearButton;
    }

    public override void UpdateSceneObject()
    {
        base.UpdateSceneObject();

        // triggered mirrors the last shown state, so the position is set only on a change: on
        // lowers the top to y 0.04, and off raises it to 0.148.
        if (gearButton.on && !triggered)
        {
            buttonObject.localPosition = new Vector3(0, 0.04f, 0.1f);
            triggered = true;
        }else if(!gearButton.on && triggered)
        {
            buttonObject.localPosition = new Vector3(0, 0.148f, 0.1f);
            triggered = false;

        }
    }
}
