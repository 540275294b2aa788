/*
 * Declares a scene object type that adds no members to SceneObject.
 */
using UnityEngine;

public class SceneCannon : SceneObject
{

}
