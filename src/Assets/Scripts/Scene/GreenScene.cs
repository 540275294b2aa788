/*
 * Holds a loaded level's root and passes each game frame on to its scene objects. It also waits
 * one second after the player becomes inactive or paralysed before asking GreenController to show
 * the continue screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class GreenScene : MonoBehaviour
{
    public List<GameObject> xtrailObjects = new List<GameObject>();
    public List<SceneObject> sceneObjects = new List<SceneObject>();

    private float waitTime;
    private bool waitForContinue;

    void Start () {

    }

    void Update ()
    {
    }

    public void InitScene()
    {
        sceneObjects.Clear();
        // Passing true includes inactive children, so hidden objects are collected and initialised
        // too.
        SceneObject[] objects = GetComponentsInChildren<SceneObject>(true);
        foreach (SceneObject so in objects)
        {
            sceneObjects.Add(so);
            so.InitSceneObject();
        }
    }

    public void UpdateScene()
    {
        foreach (SceneObject obj in sceneObjects)
        {
            obj.UpdateSceneObject();
        }

        if (!GreenLevelData.Get().greenPlayer.active || GreenLevelData.Get().greenPlayer.paralysis)
        {
            // The first frame of this state arms a one-second timer. After the timer fires,
            // waitForContinue stays set and waitTime is no longer positive, so the prompt appears
            // only once per scene.
            if (!waitForContinue)
            {
                this.waitTime = 1.0f;
                waitForContinue = true;
            }
            else
            {
                if (this.waitTime > 0)
                {
                    this.waitTime -= Time.deltaTime;
                    if (this.waitTime <= 0)
                    {
                        GreenPrefs.UpdateTimeCount(GreenLevelData.Get().GetCurrentTime());
                        GreenController.Get().ShowContinueGame();
                    }
                }
            }
        }
    }
}
