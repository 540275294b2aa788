/*
 * Links a scene GameObject to its GreenObject: SetGreenObject stores the model, and
 * UpdateSceneObject copies its position, rotation, scale and visibility onto the transform and
 * shows or hides the first child to match. Subclasses override these hooks, and UpdateSceneObject
 * needs a GreenObject to have been set first.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneObject : MonoBehaviour
{
    public GreenObject.GreenTrait trait;
    public GreenObject.GreenTrait2 trait2;
    public bool visible = true;
    public List<Transform> vertecs = new List<Transform>();
    public GreenObject greenObject;

    public virtual void SetGreenObject(GreenObject greenObject)
    {
        this.greenObject = greenObject;
    }

    public virtual void InitSceneObject()
    {
    }

    public virtual void UpdateSceneObject()
    {
        transform.position = greenObject.position;
        transform.rotation = greenObject.rotation;
        transform.localScale = greenObject.scale;
        visible = greenObject.visible;
        if (transform.childCount > 0)
        {
            // Only child 0 is toggled, which Levels.Build makes the Root visual, so the object
            // itself stays active.
            transform.GetChild(0).gameObject.SetActive(visible);
        }
    }
}
