/*
 * One static time step, shared by any code that reads or writes it.
 */
using UnityEngine;

public class GreenTime
{
	public static float dt;
}
