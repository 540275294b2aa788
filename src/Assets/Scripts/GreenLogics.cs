/*
 * Static 2D geometry on the XY plane, with z rotations in degrees. It covers vector angles,
 * turning and mirroring movement, and hit tests of a moving point or a unit against a
 * GreenObject's outline.
 */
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
		Vector3 mainDir = mainVec.normalized;
		Vector3 mirrorDir = mirrorVec.normalized;
		// Acos of the 2D dot product is the unsigned angle between the directions, and mainVec is
		// turned counterclockwise by twice that angle. For example, main (1,0) with mirror (0,1)
		// gives 90 degrees, a 180-degree turn and (-1,0).
		float angle = Mathf.Acos(mainDir.x * mirrorDir.x + mainDir.y * mirrorDir.y);
		return Quaternion.Euler(0f, 0f, 2f * Mathf.Rad2Deg * angle) * mainVec;
	}

	public static bool CheckSwordSlash(GreenObject gObj, Vector3 position, Vector3 moveVec)
	{
		float mrg = 0.01f;
		// Distance gate: only objects whose centre lies within the step length plus the object
		// radius plus 1 are tested edge by edge.
		if (gObj.IsPresent() && (position - gObj.position).magnitude < moveVec.magnitude + gObj.radius + 1f)
		{
			for (int i = 0; i < gObj.GetVerticesCount(); i++)
			{
				Vector3 edgeV = ((i != gObj.GetVerticesCount() - 1) ? gObj.GetVertex(i + 1) : gObj.GetVertex(0)) - gObj.GetVertex(i);
				float eL = edgeV.magnitude;
				edgeV /= eL;
				Vector3 outD = new Vector3(-edgeV.y, edgeV.x, 0f);
				Vector3 rPos = position - gObj.GetVertex(i);
				// trCoaf is the point's signed distance from the edge line along the edge's left
				// normal, and tmCoaf is the movement along that normal. over becomes positive once
				// the point is within mrg of the line or past it.
				float trCoaf = rPos.x * outD.x + rPos.y * outD.y;
				float tmCoaf = moveVec.x * outD.x + moveVec.y * outD.y;
				float over = mrg - trCoaf;
				if (tmCoaf <= 0f && over > -UnitUtils.MRG && tmCoaf + over < UnitUtils.MRG)
				{
					float k = 0f;
					// Within MRGEDGE of the line the point is tested where it is; deeper, it is
					// stepped back along moveVec by k. For example, over 0.5 and tmCoaf -1 give k
					// 0.5, which brings it back to distance mrg.
					if (over >= 0f)
					{
						if (over < UnitUtils.MRGEDGE)
						{
							k = 0f;
						}
						else if (tmCoaf < 0f)
						{
							k = -over / tmCoaf;
						}
						Vector3 rVec = k * moveVec;
						Vector3 pos = position - rVec;
						// relPos is the position along the edge measured from vertex i; a hit
						// needs it between -mrg and the edge length plus mrg.
						float relPos = (pos.x - gObj.GetVertex(i).x) * edgeV.x + (pos.y - gObj.GetVertex(i).y) * edgeV.y;
						if (relPos + mrg > 0f && eL + mrg > relPos)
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
		// After the distance gate, tests the unit centre and then the four corners of the square
		// of half-width radius around it, returning on the first point inside.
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
