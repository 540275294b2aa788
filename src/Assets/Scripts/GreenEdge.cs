/*
 * Sorts 2D vectors by comparing their slope against 1. Steep vectors become N or S, and shallow
 * ones get an east or west direction combined with north or south. The same test also gives the H
 * and V edge types.
 */
using UnityEngine;

public class GreenEdge
{
	public static GreenEdge.EdgeDirection GetEdgeDirection(Vector3 first, Vector3 second)
	{
		// Classifies the edge's left normal (-dy, dx); first (0,0) and second (1,0) give (0,1),
		// hence N.
		return GreenEdge.GetEdgeDirection(new Vector3(-(second.y - first.y), second.x - first.x, 0f));
	}

	public static GreenEdge.EdgeDirection GetEdgeDirection(Vector3 pVec)
	{
		if (Mathf.Abs(pVec.y / pVec.x) > 1f)
		{
			if (pVec.y > 0f)
			{
				return GreenEdge.EdgeDirection.N;
			}
			return GreenEdge.EdgeDirection.S;
		}
		else
		{
			if (pVec.x > 0f)
			{
				if (pVec.y > 0f)
				{
					return GreenEdge.EdgeDirection.EN;
				}
				return GreenEdge.EdgeDirection.ES;
			}
			else
			{
				if (pVec.y > 0f)
				{
					return GreenEdge.EdgeDirection.WN;
				}
				return GreenEdge.EdgeDirection.WS;
			}
		}
	}

	public static GreenEdge.EdgeType GetEdgeType(Vector3 vec)
	{
		if (Mathf.Abs(vec.y / vec.x) < 1f)
		{
			return GreenEdge.EdgeType.H;
		}
		return GreenEdge.EdgeType.V;
	}

	public enum EdgeDirection
	{
		NONE,
		N,
		S,
		EN,
		ES,
		WN,
		WS
	}

	public enum EdgeType
	{
		H,
		V
	}
}
