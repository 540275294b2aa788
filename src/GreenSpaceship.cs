/*
 * Keeps a spaceship hovering with a small random drift and tilt, and can lift it off and carry a
 * boarded unit. Each frame the visible position is movePos plus a clamped float offset, and the
 * rotation comes from a clamped tilt angle. LiftOff and Hover decide whether movePos climbs.
 * BoardUnit hands over a unit and turns off its gravity. The ship then pulls the unit toward
 * itself at 1 unit per second, and once it is within 0.1 it holds the unit at the ship's position,
 * 0.1 lower in z, every frame.
 */
using UnityEngine;

public class GreenSpaceship : GreenObject
{
    private bool boarded;
    private bool liftOff;
    private bool fullyBoarded;
    GreenUnit gUnit;
    Vector3 floatPos;
    Vector3 floatRot;
    private Vector3 movePos;

    private float weaponWaitTime = 0.1f;
    public override void InitGreenObject()
    {
        base.InitGreenObject();
        movePos = position;
    }
    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
        // This timer paces the drift. Every 0.1 s each axis of the offset shifts by up to 0.01 and
        // is clamped to ±0.1, and the tilt shifts by up to 1° and is clamped to ±10°.
        weaponWaitTime -= GreenTime.dt;
        if (weaponWaitTime <= 0)
        {
            weaponWaitTime = 0.1f;
            floatPos.x += Random.Range(-0.01f, 0.01f);
            floatPos.y += Random.Range(-0.01f, 0.01f);
            floatPos.x = Mathf.Max(floatPos.x, -0.1f);
            floatPos.x = Mathf.Min(floatPos.x, 0.1f);
            floatPos.y = Mathf.Max(floatPos.y, -0.1f);
            floatPos.y = Mathf.Min(floatPos.y, 0.1f);
            floatRot.z += Random.Range(-1f, 1f);
            floatRot.z = Mathf.Max(floatRot.z, -10f);
            floatRot.z = Mathf.Min(floatRot.z, 10f);
        }
        position = movePos + floatPos;
        rotation = Quaternion.identity * Quaternion.Euler(floatRot);
        if (gUnit != null) 
        {
            if (fullyBoarded)
            {
                gUnit.position = position + 0.1f * Vector3.back;
            }
            else
            {
                // Distance is measured in the x-y plane only; z is ignored.
                Vector3 boardPos = position - gUnit.position;
                boardPos.z = 0f;
                if (boardPos.magnitude > 0.1f)
                {
                    boardPos.Normalize();
                    gUnit.position = gUnit.position + GreenTime.dt * boardPos;
                }
                else
                {
                    gUnit.position = position + 0.1f * Vector3.back;
                    fullyBoarded = true;
                }
            }
        }
        if (liftOff)
        {
            // Lift-off climbs at 2 units per second with no upper limit until Hover is called.
            movePos.y = movePos.y + 2.0f * GreenTime.dt;
        }
    }

    public void LiftOff()
    {
        liftOff = true;
    }

    public void Hover()
    {
        liftOff = false;
    }

    public void BoardUnit(GreenUnit gUnit)
    {
        this.gUnit = gUnit;
        this.gUnit.useGrav = false;
    }
}
