/*
 * Moves the camera after a followed unit and keeps a bounding box of the level, built from the
 * position and vertices of every object and unit in GreenLevelData. FallowUnit records the unit,
 * rebuilds the box and moves the camera, and UpdateCamera then eases toward the unit each step
 * until StopFallowing or ClearAndCenter drops it. ClearAndCenter parks the camera on the centre of
 * the box. IsInSceneRange tests a unit against the box from the last InitSceneBounds, grown by a
 * margin.
 */
using UnityEngine;

public class CameraFallow : MonoBehaviour
{
    /// <summary>
    /// Each non-instant update covers 4·dt of the remaining distance, which at a dt of 1/60 is
    /// about 6.7% per step.
    /// </summary>
    private static float FALLOW_SPEED = 4f;
    private static float SCENE_MARGIN = 5f;

    private GreenUnit fallowUnit;
    private Vector3 boundsMin;
    private Vector3 boundsMax;

    public void InitSceneBounds()
    {
        // The bounds start inverted so that the first point sets both corners. With no objects or
        // units they stay inverted, so the centre works out to (0,0) and IsInSceneRange is false
        // for every unit.
        boundsMin = new Vector3(float.MaxValue, float.MaxValue, 0);
        boundsMax = new Vector3(float.MinValue, float.MinValue, 0);
        foreach (GreenObject greenObject in GreenLevelData.Get().greenObjects)
        {
            AddToBounds(greenObject);
        }
        foreach (GreenUnit greenUnit in GreenLevelData.Get().greenUnits)
        {
            AddToBounds(greenUnit);
        }
    }

    private void AddToBounds(GreenObject greenObject)
    {
        AddToBounds(greenObject.position);
        foreach (Vector3 vertex in greenObject.vertecs)
        {
            AddToBounds(vertex);
        }
    }

    private void AddToBounds(Vector3 point)
    {
        boundsMin.x = Mathf.Min(boundsMin.x, point.x);
        boundsMin.y = Mathf.Min(boundsMin.y, point.y);
        boundsMax.x = Mathf.Max(boundsMax.x, point.x);
        boundsMax.y = Mathf.Max(boundsMax.y, point.y);
    }

    public void ClearAndCenter()
    {
        fallowUnit = null;
        Vector3 center = 0.5f * (boundsMin + boundsMax);
        center.z = transform.position.z;
        transform.position = center;
    }

    public void FallowUnit(GreenUnit unit, bool instant)
    {
        fallowUnit = unit;
        InitSceneBounds();
        UpdateCamera(instant);
    }

    public void UpdateCamera(bool instant)
    {
        if (fallowUnit == null)
        {
            return;
        }

        Vector3 target = fallowUnit.position;
        if (!instant)
        {
            target = Vector3.Lerp(transform.position, target, FALLOW_SPEED * GreenTime.dt);
        }
        // The camera keeps its own z, and only x and y follow the unit.
        target.z = transform.position.z;
        transform.position = target;
    }

    public void StopFallowing()
    {
        fallowUnit = null;
    }

    public bool IsInSceneRange(GreenUnit unit)
    {
        // The bounds are strict and grown by 5 units: with a box from x 0 to 20, a unit is in
        // range for x strictly between -5 and 25.
        return unit.position.x > boundsMin.x - SCENE_MARGIN && unit.position.x < boundsMax.x + SCENE_MARGIN
            && unit.position.y > boundsMin.y - SCENE_MARGIN && unit.position.y < boundsMax.y + SCENE_MARGIN;
    }
}
