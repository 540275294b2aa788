/*
 * While shake is true, the object jitters around its initial rotation, taking a new random tilt of
 * up to ±5 degrees every 0.1 seconds. StopShaker restores the rotation saved in InitGreenObject,
 * so Init must run first.
 */
using UnityEngine;

public class GreenShaker : GreenObject
{
    public bool shake = true;

    private float waitDelta = 0.1f;
    private float waitTime = 0.1f;

    Quaternion startRot;

    public override void InitGreenObject()
    {
        base.InitGreenObject();
        startRot = rotation;
    }

    public void StopShaker()
    {
        shake = false;
        rotation = startRot;
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
        if (shake)
        {
            if (waitTime > 0.0f)
            {
                waitTime -= GreenTime.dt;
            }
            else
            {
                rotation = startRot * Quaternion.Euler(0, 0, 5f * Random.Range(-1f, 1f));
                waitTime = waitDelta;
            }
        }
    }
}
