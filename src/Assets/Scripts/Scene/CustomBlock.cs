/*
 * A MonoBehaviour type with no members beyond those it inherits.
 */
using UnityEngine;

public class CustomBlock : MonoBehaviour
{
}
