/*
 * A component with an empty body, adding nothing to MonoBehaviour.
 */
using UnityEngine;

public class SandBridge : MonoBehaviour
{
}
