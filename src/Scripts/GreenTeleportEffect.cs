/*
 * A teleport animation that follows a target object. TeleportShow or TeleportHide resets it and
 * plays the sound. Each update then runs four stages: widen horizontally, grow vertically, shrink
 * vertically and narrow horizontally, after which the effect hides itself. The target's visibility
 * is set at the end of the second stage: visible for a show, hidden for a hide.
 */
using UnityEngine;

public class GreenTeleportEffect : GreenObject
{
    GreenObject greenObject;
    bool hide, show;
    int stage;
    float timeFlow;
    float minScale = 0.1f;

    public override void InitGreenObject()
    {
        base.InitGreenObject();
        visible = true;
        trait2 = GreenTrait2.PLAYER_TELEPORT_IN;
        // Levels 0 and 32 start with the player already visible and no entry animation. Every
        // other level plays the show animation on the player at load.
        if (GreenLevelData.Get().GetCurrentLevel() == 0 || GreenLevelData.Get().GetCurrentLevel() == 32)
        {
            visible = false;
            trait2 = GreenTrait2.NONE;
        }
        if (trait2 == GreenTrait2.PLAYER_TELEPORT_IN)
        {
            TeleportShow(GreenLevelData.Get().greenPlayer);
            GreenLevelData.Get().greenPlayer.visible = false;
        }
        else
        {
            GreenLevelData.Get().greenPlayer.visible = true;
        }
    }

    public void TeleportHide(GreenObject gObj)
    {
        greenObject = gObj;
        timeFlow = 0f;
        stage = 0;
        hide = true;
        show = false;
        scale = minScale * Vector3.one;
        visible = true;
        Sounds.PlaySound(SoundsEnum.TELEPORT);
    }

    public void TeleportShow(GreenObject gObj)
    {
        greenObject = gObj;
        timeFlow = 0f;
        stage = 0;
        hide = false;
        show = true;
        scale = minScale * Vector3.one;
        visible = true;
        Sounds.PlaySound(SoundsEnum.TELEPORT);
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
        if (hide || show)
        {
            // timeFlow runs from 0 to 1 in each stage at four units per second, so each stage
            // lasts about 0.25 s and the whole effect about 1 s.
            timeFlow += 4f * GreenTime.dt;

            if (stage == 0)
            {
                // When a stage ends, its final scale is drawn at the full value, and timeFlow
                // restarts at 0 for the next stage.
                if (timeFlow > 1) { timeFlow = 1f; stage = 1; }
                // Mathf.Max keeps each axis at least minScale, 0.1, so the effect never collapses
                // fully while animating.
                scale = new Vector3(Mathf.Max(minScale, timeFlow), minScale, 0f);
                if (stage != 0) { timeFlow = 0f; }
            }
            else if (stage == 1)
            {
                if (timeFlow > 1) { timeFlow = 1f; stage = 2; greenObject.visible = show; }
                scale = new Vector3(1f, Mathf.Max(minScale, timeFlow), 0f);
                if (stage != 1) { timeFlow = 0f; }
            }
            else if (stage == 2)
            {
                if (timeFlow > 1) { timeFlow = 1f; stage = 3; }
                scale = new Vector3(1f, Mathf.Max(minScale, 1f - timeFlow), 0f);
                if (stage != 2) { timeFlow = 0f; }
            }
            else if (stage == 3)
            {
                if (timeFlow > 1) { timeFlow = 1f; stage = 4; }
                scale = new Vector3(Mathf.Max(minScale, 1f - timeFlow), minScale, 0f);
                if (stage != 3) { timeFlow = 0f; }
            }
            else if (stage == 4)
            {
                show = false;
                hide = false;
                visible = false;
            }
            // Each animating frame, the effect is placed at the target, offset by Vector3.back.
            position = greenObject.position + Vector3.back;
        }
    }
}
