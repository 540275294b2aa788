/*
 * Updates a missile's sprite from its GreenMissle. When the missile becomes visible, it is aimed
 * and given a look chosen by its second trait. After that it follows angle changes, switches once
 * to a frozen look, and shows a puff after the missile goes inactive.
 */
using UnityEngine;

public class SceneMissle : SceneObject
{
    public tk2dSprite missleSprite;
    public PuffEffect puffEffect;

    private GreenMissle gm;
    private bool rotate;
    private bool freeze;
    private float storedAngle;

    public override void InitSceneObject()
    {
        base.InitSceneObject();
        puffEffect.InitPuffEffect();
    }

    public override void SetGreenObject(GreenObject greenObject)
    {
        base.SetGreenObject(greenObject);
        // The missile is cached here, when the object is bound, rather than in InitSceneObject.
        gm = greenObject as GreenMissle;
    }

    public override void UpdateSceneObject()
    {
        // Visibility is read before the base update so that the frame in which the missile turns
        // visible can be detected.
        bool vis = this.visible;
        base.UpdateSceneObject();
        if (!vis && visible)
        {
            // Subtracting 90 means a moveAngle of 90 gives zero rotation, and 0 gives -90.
            Quaternion rotation = Quaternion.Euler(0, 0, -90 + gm.moveAngle);
            missleSprite.transform.localRotation = rotation;
            storedAngle = gm.moveAngle;

            // Cannon shots spin, while freeze and laser shots get another sprite at double size;
            // any other second trait keeps the current sprite.
            if (gm.trait2 == GreenObject.GreenTrait2.MISSLE_CANNON)
            {
                rotate = true;
            }
            else if (gm.trait2 == GreenObject.GreenTrait2.MISSLE_FREEZE)
            {
                missleSprite.SetSprite("laserBlue02");
                missleSprite.scale = 2 * Vector3.one;
            }
            else if (gm.trait2 == GreenObject.GreenTrait2.MISSLE_LASER_RED)
            {
                missleSprite.SetSprite("laserRed06");
                missleSprite.scale = 2 * Vector3.one;
                rotate = false;
            }
            else if (gm.trait2 == GreenObject.GreenTrait2.MISSLE_LASER_GREEN)
            {
                missleSprite.SetSprite("laserGreen12");
                missleSprite.scale = 2 * Vector3.one;
                rotate = false;
            }else if(gm.trait2 == GreenObject.GreenTrait2.MISSLE_BIG_RED)
            {
                missleSprite.SetSprite("laserRed06");
                missleSprite.scale = 2 * Vector3.one;
                rotate = false;
            }
        }

        // The sprite is re-aimed only when the angle has changed since the last one applied.
        if (storedAngle != gm.moveAngle)
        {
            Quaternion rotation = Quaternion.Euler(0, 0, -90 + gm.moveAngle);
            missleSprite.transform.localRotation = rotation;
            storedAngle = gm.moveAngle;
        }

        // freeze latches, so the frozen sprite and translucent colour are applied only once.
        if (!freeze && gm.freeze)
        {
            freeze = true;
            missleSprite.SetSprite("powerupBlue2");
            missleSprite.color = new Color(1, 1, 1, 0.575f);
        }

        if (rotate)
        {
            // Spins the sprite 200 degrees per second.
            missleSprite.transform.Rotate(Vector3.forward, 200 * Time.deltaTime);
        }

        // The activeInHierarchy check keeps the puff from restarting while it is still showing;
        // the puff is placed 8.05 units toward -z.
        if(!gm.active && gm.visible && !puffEffect.gameObject.activeInHierarchy)
        {
            puffEffect.StartPuffEffect(gm.position - 8.05f * Vector3.forward, Quaternion.identity);
        }
    }
}
