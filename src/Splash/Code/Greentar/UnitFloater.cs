/*
 * Moves a gravity-free enemy along a fixed path. FLOAT_VERT bobs up and down on a cosine until the
 * player comes within 11 player radii, checked every 10 frames, and then heads straight toward it.
 * FLOAT_DIAG traces a curve from two cosines whether or not it has a target. Touching the player
 * drops the player.
 */
using UnityEngine;

public class UnitFloater : GreenUnit
{
    private int updateCounter = 10;
    private float moveDirY;
    private float moveDirX;

    private float timeiv;

    public override void InitGreenObject()
    {
        base.InitGreenObject();

        radius = UnitUtils.LION_RADIUS;
        maxSpeed = 4f * UnitUtils.SPEED_MUL;
        useGrav = false;
        enemy = true;

        if (trait2 == GreenTrait2.FLOAT_DIAG)
        {
            // Diagonal floaters are tilted 45°, and UpdateRotation copies that tilt unchanged.
            rotationTarget = Quaternion.Euler(0f, 0f, 45f);
        }
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();

        if (greenTarget == null)
        {
            if (enemy)
            {
                updateCounter--;
                if (updateCounter <= 0)
                {
                    if ((GreenLevelData.Get().greenPlayer.position - position).magnitude < UnitUtils.PLAYER_RADIUS * 11f)
                    {
                        greenTarget = GreenLevelData.Get().greenPlayer;
                    }
                    updateCounter = 10;
                }
            }
        }
        if (active)
        {
            if(trait2 == GreenTrait2.FLOAT_DIAG)
            {
                // Y cycles four times faster than X, both with amplitude 1.5. timeiv grows 0.4 per
                // second, so one X cycle takes 2π/0.4 ≈ 15.7 s.
                timeiv += 0.4f*GreenTime.dt;
                moveDirY = 1.5f * Mathf.Cos(4f*timeiv);
                moveDirX = 1.5f * Mathf.Cos(timeiv);
            }
            else if(trait2 == GreenTrait2.FLOAT_VERT)
            {
                timeiv += 0.5f*GreenTime.dt;
                // timeiv grows 0.5 per second, so cos(2·timeiv) repeats every 2π ≈ 6.3 s.
                moveDirY = Mathf.Cos(2 * timeiv);
            }
        }
    }

    public override void MoveUnit()
    {
        base.MoveUnit();

        if (active)
        {
            if (trait2 == GreenTrait2.FLOAT_VERT)
            {
                if (greenTarget == null)
                {
                    // Without a target the unit bobs; with one it moves along the unit direction
                    // toward the target.
                    moveVector = moveDirY * Vector3.up;
                }
                else
                {
                    //Follow
                    moveVector = (greenTarget.position - position).normalized;
                }
            }else if(trait2 == GreenTrait2.FLOAT_DIAG)
            {
                moveVector = moveDirY * Vector3.up + moveDirX * Vector3.right;
            }
        }
    }

    public override void GreenCollision(GreenObject greenObj)
    {
        base.GreenCollision(greenObj);
    }

    public override void GreenContact(GreenObject greenObj)
    {
        base.GreenContact(greenObj);

        if (greenObj.trait == GreenTrait.PLAYER && enemy)
        {
            (greenObj as UnitPlayer).DropUnit();
        }
    }

    public override void UpdateRotation()
    {
        // Copies rotationTarget directly; the base UpdateRotation is not called.
        rotation = rotationTarget;
    }

    public override void DropUnit()
    {
        base.DropUnit();
        Sounds.PlaySound(SoundsEnum.FALLENEMY);
    }


}
