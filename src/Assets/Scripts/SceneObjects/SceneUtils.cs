using UnityEngine;

public class SceneUtils
{
    /*
     * Box collider corners as vertices, clockwise from the top left:
     * the first edge is the top one and every edge has the outside on its left.
     */
    public static void ConvertBoxCollider(GreenObject greenObject, SceneObject sceneObject)
    {
        BoxCollider boxCollider = sceneObject.GetComponent<BoxCollider>();
        if (boxCollider == null || greenObject.vertecs.Count > 0)
        {
            return;
        }

        Vector3 half = 0.5f * boxCollider.size;
        greenObject.vertecs.Add(sceneObject.transform.TransformPoint(boxCollider.center + new Vector3(-half.x, half.y, 0)));
        greenObject.vertecs.Add(sceneObject.transform.TransformPoint(boxCollider.center + new Vector3(half.x, half.y, 0)));
        greenObject.vertecs.Add(sceneObject.transform.TransformPoint(boxCollider.center + new Vector3(half.x, -half.y, 0)));
        greenObject.vertecs.Add(sceneObject.transform.TransformPoint(boxCollider.center + new Vector3(-half.x, -half.y, 0)));
    }
}
