/*
 * A field with a radius of fifteen player radii that pushes any player in contact directly away
 * from its centre, harder the closer they are. pushK is 1 at the centre and 0 at the rim. At half
 * radius it is 0.5, which adds dt times 50 to the player's moveVector.
 */
using UnityEngine;
using System;

public class GreenForceField : GreenObject
{
    public override void InitGreenObject()
    {
        base.InitGreenObject();
        contactSphere = true;
        radius = 15f * UnitUtils.PLAYER_RADIUS;
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
    }

    public override void GreenContact(GreenObject greenObj)
    {
        base.GreenContact(greenObj);
        if (greenObj.trait == GreenTrait.PLAYER)
        {
            Vector3 movePush = greenObj.position - position;
            float pushK = (radius - movePush.magnitude) / radius;
            movePush.Normalize();
            Vector3 pushVector = GreenTime.dt * 100f * pushK * movePush;
            (greenObj as GreenUnit).moveVector += pushVector;
        }
    }
}
