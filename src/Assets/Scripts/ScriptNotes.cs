/*
 * Does nothing: both Unity callbacks are empty.
 */
using UnityEngine;

public class ScriptNotes : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
