/*
 * Holds shared tuning constants for units and the keyframes of three sword swings, each a start
 * and end position plus a start and end Euler rotation. GetSwordPos and GetSwordRot interpolate a
 * swing chosen by id (1–3) at progress iv, which callers advance from 0 to 1. Any other id returns
 * zero or identity.
 */
using UnityEngine;

public class UnitUtils
{
	public static float SPEED_MUL = 1f;
	public static float JUMP_MUL = 1f;
	
	/// <summary>
	/// GRAV is computed once at class load from SPEED_MUL, so a later change to SPEED_MUL does not
	/// change it.
	/// </summary>
	public static float GRAV = 9.8f*1.5f * SPEED_MUL;
	
	public static float PLAYER_RADIUS = 0.34f;
	public static float CRAWLER_FIRE_RADIUS = 10f;
	public static float LION_RADIUS = 0.38f;
	public static float CRAWLER_RADIUS = 0.5f;
	public static float SPIKER_RADIUS = 0.5f;
	
	public static float MRGEDGE = 0.00001f;
	public static float MRG = 0.0001f;
	public static float SLIDE_ANGLE_CHANGE = 1f;
	public static float VERTICAL_MOVE_DIV = 4;

	public static Vector3 startPos1 = new Vector3(0.13f, -0.16f, -0.1f);
	public static Vector3 endPos1 = new Vector3(0.5f , 0.024f, -0.1f);
	public static Vector3 startRot1 = new Vector3(50f, 50f, 147f);
	public static Vector3 endRot1 = new Vector3(50f, 50f, 320f);
	
	public static Vector3 startPos2 = new Vector3(0.13f, 0.1f, -0.1f);
	public static Vector3 endPos2 = new Vector3(0.5f , -0.1f, -0.1f);
	public static Vector3 startRot2 = new Vector3(0f, 0f, 400f);
	public static Vector3 endRot2 = new Vector3(0f, 0f, 120f);
	
	public static Vector3 startPos3 = new Vector3(0.013f, 0.024f, -0.1f);
	public static Vector3 endPos3 = new Vector3(0.5f , -0.16f, -0.1f);
	public static Vector3 startRot3 = new Vector3(-50f, 50f, 30f);
	public static Vector3 endRot3 = new Vector3(-50f, 50f, -140f);

	public static Vector3 GetSwordPos(int id, float iv)
	{
		if(id == 1)
		{
			return Vector3.Lerp(startPos1, endPos1, iv);
		}
		else if(id == 2)
		{
			return Vector3.Lerp(startPos2, endPos2, iv);
		}
		else if(id == 3)
		{
			return Vector3.Lerp(startPos3, endPos3, iv);
		}
		return Vector3.zero;
	}
	
	public static Quaternion GetSwordRot(int id, float iv)
	{
		if(id == 1)
		{
			// Euler angles are interpolated before conversion, so the swing sweeps through every
			// angle in between (for id 1, z from 147 to 320) instead of taking the shortest
			// rotation.
			return Quaternion.Euler(Vector3.Lerp(startRot1, endRot1, iv));
		}
		else if(id == 2)
		{
			return Quaternion.Euler(Vector3.Lerp(startRot2, endRot2, iv));
		}
		else if(id == 3)
		{
			return Quaternion.Euler(Vector3.Lerp(startRot3, endRot3, iv));
		}
		return Quaternion.identity;
	}
	
}
