using UnityEngine;

public class GreenLogics
{
	public static Quaternion GetSlideQuaternion(Vector3 vec)
	{
		float z = Mathf.Rad2Deg * Mathf.Atan2(vec.y, vec.x);
		return Quaternion.Euler(0f, 0f, z);
	}

	public static Quaternion GetSlideQuaternion(Vector3 vec, float angleOffset)
	{
		float z = Mathf.Rad2Deg * Mathf.Atan2(vec.y, vec.x) + angleOffset;
		return Quaternion.Euler(0f, 0f, z);
	}

	public static Vector3 GetSlideTowardsEdge(Vector3 moveVec, float angle)
	{
		return Quaternion.Euler(0f, 0f, angle) * moveVec;
	}

	public static Vector3 GetReflectionVector(Vector3 mainVec, Vector3 mirrorVec)
	{
		Vector3 normalized = mainVec.normalized;
		Vector3 normalized2 = mirrorVec.normalized;
		float f = Mathf.Acos(normalized.x * normalized2.x + normalized.y * normalized2.y);
		return Quaternion.Euler(0f, 0f, 2f * Mathf.Rad2Deg * f) * mainVec;
	}

	public static bool CheckSwordSlash(GreenObject gObj, Vector3 position, Vector3 moveVec)
	{
		float mrg = 0.01f;
		if (gObj.IsPresent() && (position - gObj.position).magnitude < moveVec.magnitude + gObj.radius + 1f)
		{
			for (int i = 0; i < gObj.GetVerticesCount(); i++)
			{
				Vector3 vector = ((i != gObj.GetVerticesCount() - 1) ? gObj.GetVertex(i + 1) : gObj.GetVertex(0)) - gObj.GetVertex(i);
				float magnitude = vector.magnitude;
				vector /= magnitude;
				Vector3 vector2 = new Vector3(-vector.y, vector.x, 0f);
				Vector3 a = position - gObj.GetVertex(i);
				float num = a.x * vector2.x + a.y * vector2.y;
				float num2 = moveVec.x * vector2.x + moveVec.y * vector2.y;
				float num3 = mrg - num;
				if (num2 <= 0f && num3 > -UnitUtils.MRG && num2 + num3 < UnitUtils.MRG)
				{
					float num4 = 0f;
					if (num3 >= 0f)
					{
						if (num3 < UnitUtils.MRGEDGE)
						{
							num4 = 0f;
						}
						else if (num2 < 0f)
						{
							num4 = -num3 / num2;
						}
						Vector3 vec = num4 * moveVec;
						Vector3 a2 = position - vec;
						float num5 = (a2.x - gObj.GetVertex(i).x) * vector.x + (a2.y - gObj.GetVertex(i).y) * vector.y;
						if (num5 + mrg > 0f && magnitude + mrg > num5)
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	public static bool CheckStaticCollision(GreenUnit gUnit, GreenObject gObj)
	{
		if (gUnit.IsPresent() && gObj.CheckCollisionDistance(gUnit))
		{
			if (gObj.CheckPointCollision(gUnit.position))
			{
				return true;
			}
			if (gObj.CheckPointCollision(gUnit.position + new Vector3(gUnit.radius, gUnit.radius, 0f)))
			{
				return true;
			}
			if (gObj.CheckPointCollision(gUnit.position + new Vector3(-gUnit.radius, -gUnit.radius, 0f)))
			{
				return true;
			}
			if (gObj.CheckPointCollision(gUnit.position + new Vector3(-gUnit.radius, gUnit.radius, 0f)))
			{
				return true;
			}
			if (gObj.CheckPointCollision(gUnit.position + new Vector3(gUnit.radius, -gUnit.radius, 0f)))
			{
				return true;
			}
		}
		return false;
	}

	public static float MRG = 0.001f;
}
