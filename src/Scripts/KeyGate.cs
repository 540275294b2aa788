/*
 * A gate that, once HideKeyGate is called, shrinks uniformly over about 0.225 s until its scale
 * reaches 0.1. It then hides and stops updating.
 */
using UnityEngine;

public class GreenKeyGate : GreenObject
{
    bool hideGate;
    float hideIv;

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
        if (hideGate)
        {
            hideIv += 4f * GreenTime.dt;
            if (hideIv > 0.9f)
            {
                hideIv = 0.9f;
                hideGate = false;
                visible = false;
                updated = false;
            }
            scale = (1 - hideIv) * Vector3.one;
        }
    }

    public void HideKeyGate()
    {
        hideGate = true;
        hideIv = 0f;
    }
}
