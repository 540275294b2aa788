/*
 * A projectile drawn from the level's pool. SetMissleVisible arms it with a source, direction and
 * kind. UpdateGreenObject moves it, grows or shrinks it and runs the collision pass; once it is
 * inactive and shrunk, it clears updated so the pool can reuse it. Collisions test nearby objects
 * as circles or polygon edges, pulling the missile back to the contact point, then test units; a
 * hit reflects it, freezes a unit, or lets the target's MissleHit decide whether it dies.
 */
using System.Collections.Generic;
using UnityEngine;


public class GreenMissle : GreenObject
{
	/// <summary>
	/// Shared by all missiles: the cannon sound plays only while this is false.
	/// </summary>
	public static bool soundPlayed;

	private Vector3 lastMove = Vector3.zero;

	public bool freeze;

	public Vector3 moveVector;

	public float moveAngle;

	private GreenObject sourceObject;

	private float scaleMag = 1f;

	private bool destroy;

	private bool enemy;

	/// <summary>
	/// Largest fraction of lastMove pulled back so far in the current pass; the deepest edge
	/// contact wins.
	/// </summary>
	private float maxOver;

	private Vector3 edgePos = Vector3.zero;

	private GreenObject collisionObject;

	private Vector3 collisionEdgeVector;

	/// <summary>
	/// Seconds left before the missile goes inactive; 0 means no time limit.
	/// </summary>
	private float destroyTime;

	private float delayShow;

	public override void InitGreenObject()
	{
		base.InitGreenObject();
		contactSphere = true;
		radius = 0.5f * UnitUtils.PLAYER_RADIUS;
	}

	public override void UpdateGreenObject()
	{
		base.UpdateGreenObject();
		if (freeze)
		{
			// A freeze shot stays stuck to the unit it froze, sliding onto its position and
			// settling at 0.6 scale.
			position = Vector3.Lerp(position, collisionObject.position, 8f * GreenTime.dt);
			scale = Vector3.Lerp(scale, 0.6f * Vector3.one, 8f * GreenTime.dt);
			return;
		}
		if (active)
		{
			// lastMove is kept for the edge tests, which measure this frame's motion against each
			// edge normal.
			lastMove = GreenTime.dt * moveVector;
			position += lastMove;
			if (delayShow > 0f)
			{
				delayShow -= GreenTime.dt;
				if (delayShow <= 0f)
				{
					visible = true;
				}
			}
			else if (scaleMag < 1f)
			{
				// Grows from 0.1 at 10 per second, reaching full size after about 0.09 s.
				scaleMag += 10f * GreenTime.dt;
				if (scaleMag > 1f)
				{
					scaleMag = 1f;
				}
				scale = scaleMag * Vector3.one;
			}
			CheckCollisions();
			if (active && destroyTime > 0f)
			{
				destroyTime -= GreenTime.dt;
				if (destroyTime <= 0f)
				{
					active = false;
				}
			}
		}
		else if (visible)
		{
			// Shrink-out after deactivation; reaching 0.1 frees the slot by clearing updated.
			scaleMag -= 10f * GreenTime.dt;
			if (scaleMag < 0.1f)
			{
				scaleMag = 0.1f;
				updated = false;
				visible = false;
			}
			scale = scaleMag * Vector3.one;
		}
	}

	public void CheckCollisions()
	{
		if (freeze)
		{
			return;
		}
		maxOver = 0f;
		edgePos = position;
		CheckObjectCollisions(GreenLevelData.Get().greenObjects);
		position = edgePos;
		foreach (GreenUnit greenUnit in GreenLevelData.Get().greenUnits)
		{
			if (active && !freeze && !greenUnit.freeze && greenUnit.IsPresent())
			{
				CheckUnitCollision(greenUnit);
			}
		}
		if (active && !freeze && destroy)
		{
			// Circle lasers and laser gates bounce the missile. Any other object decides through
			// MissleHit, whose base version returns true and so deactivates it.
			if (collisionObject.contactSphere && (collisionObject.trait == GreenObject.GreenTrait.CIRCLE_LASER || collisionObject.trait == GreenObject.GreenTrait.CIRCLE_LASER_SMALL))
			{
				ReflectMissle(collisionObject, collisionEdgeVector);
			}
			else if (collisionObject.trait == GreenObject.GreenTrait.LASER_GATE)
			{
				ReflectMissle(collisionObject, collisionEdgeVector);
			}
			else
			{
				active = !collisionObject.MissleHit(this);
			}
		}
	}

	public void ReflectMissle(GreenObject source, Vector3 edgeVector)
	{
		destroy = false;
		moveVector = GreenLogics.GetReflectionVector(moveVector, edgeVector);
		moveAngle = Mathf.Atan2(moveVector.y, moveVector.x) * Mathf.Rad2Deg;
		lastMove = Vector3.zero;
		// The reflector becomes the source, so later passes skip it and the missile is not caught
		// again on the same surface.
		SetSourceObject(source);
		Sounds.PlaySound(SoundsEnum.LASER_REFLECT);
	}

	public void CheckUnitCollision(GreenUnit greenUnit)
	{
		Vector3 p = position;
		Vector3 q = greenUnit.position;
		p.z = 0f;
		q.z = 0f;
		// Distance is measured in the XY plane only, and the unit that fired is ignored.
		if ((p - q).magnitude < greenUnit.radius + radius && sourceObject != greenUnit)
		{
			if (trait2 == GreenObject.GreenTrait2.MISSLE_FREEZE)
			{
				greenUnit.FreezeUnit();
				freeze = true;
				collisionObject = greenUnit;
				scale = 0.3f * Vector3.one;
			}
			else
			{
				active = !greenUnit.MissleHit(this);
			}
		}
	}

	public void CheckObjectCollisions(List<GreenObject> greenObjects)
	{
		foreach (GreenObject greenObject in greenObjects)
		{
			if (!greenObject.IsPresent() || !CheckCollisionDistance(greenObject) || greenObject == sourceObject)
			{
				continue;
			}
			if (greenObject.contactSphere)
			{
				if (greenObject.trait == GreenObject.GreenTrait.CIRCLE_LASER || greenObject.trait == GreenObject.GreenTrait.CIRCLE_LASER_SMALL)
				{
					Vector3 misslePos = position;
					Vector3 objectPos = greenObject.position;
					misslePos.z = 0f;
					objectPos.z = 0f;
					Vector3 offset = misslePos - objectPos;
					if (!(offset.magnitude < greenObject.radius + radius) || sourceObject == greenObject)
					{
						continue;
					}
					destroy = true;
					collisionObject = greenObject;
					float angle = Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg;
					// Rotating down by the offset angle gives the circle's tangent at the hit
					// point: an offset along +x gives (0, -1), which the reflection treats as the
					// surface.
					collisionEdgeVector = Quaternion.Euler(0f, 0f, angle) * Vector3.down;
					continue;
				}
			}
			CheckObjectCollision(greenObject);
		}
	}

	public void CheckObjectCollision(GreenObject greenObject)
	{
		for (int i = 0; i < greenObject.GetVerticesCount(); i++)
		{
			// Edge i runs to vertex i+1, and the last edge wraps to vertex 0.
			Vector3 edge = ((i != greenObject.GetVerticesCount() - 1) ? (greenObject.GetVertex(i + 1) - greenObject.GetVertex(i)) : (greenObject.GetVertex(0) - greenObject.GetVertex(i)));
			float edgeLength = edge.magnitude;
			edge /= edgeLength;
			Vector3 normal = new Vector3(-edge.y, edge.x, 0f);
			Vector3 fromVertex = position - greenObject.GetVertex(i);
			float distance = fromVertex.x * normal.x + fromVertex.y * normal.y;
			float moveDot = lastMove.x * normal.x + lastMove.y * normal.y;
			// overlap + moveDot is the overlap at the start of the frame. The test keeps only
			// edges the missile moves toward, that are now within MRG of touching, and that it was
			// not already past by MRG before this move.
			float overlap = radius - distance;
			if (!(moveDot <= 0f) || !(overlap > -UnitUtils.MRG) || !(moveDot + overlap < UnitUtils.MRG))
			{
				continue;
			}
			float backFactor = 0f;
			// An overlap below MRGEDGE gives no pull-back. Otherwise backFactor is the fraction of
			// lastMove that undoes the overlap: overlap 0.02 with moveDot -0.05 gives 0.4. A zero
			// moveDot leaves it at 0.
			if (!(overlap < 0f))
			{
				if (overlap < UnitUtils.MRGEDGE)
				{
					backFactor = 0f;
				}
				else if (moveDot < 0f)
				{
					backFactor = -overlap / moveDot;
				}
				Vector3 backMove = backFactor * lastMove;
				Vector3 backPos = position - backMove;
				// along is the pulled-back position measured from vertex i along the edge; lying
				// within radius of either end still counts as a hit.
				float along = (backPos.x - greenObject.GetVertex(i).x) * edge.x + (backPos.y - greenObject.GetVertex(i).y) * edge.y;
				if (along + radius > 0f && edgeLength + radius > along && backFactor >= maxOver)
				{
					maxOver = backFactor;
					edgePos = backPos;
					destroy = true;
					collisionObject = greenObject;
					collisionEdgeVector = edge;
				}
			}
		}
	}

	public void SetSourceObject(GreenObject gObj)
	{
		sourceObject = gObj;
	}

	public void SetMissleVisible(GreenObject sourceObj, GreenObject.GreenTrait2 trait2, Vector3 pos, Vector3 mVector)
	{
		SetSourceObject(sourceObj);
		position = pos;
		moveVector = mVector;
		moveAngle = Mathf.Atan2(moveVector.y, moveVector.x) * Mathf.Rad2Deg;
		lastMove = Vector3.zero;
		scaleMag = 0.1f;
		scale = scaleMag * Vector3.one;
		visible = true;
		updated = true;
		active = true;
		destroy = false;
		trait = GreenObject.GreenTrait.MISSLE;
		this.trait2 = trait2;
		destroyTime = 0f;
		// Each kind sets its own radius and lifetime; the green and big red lasers also stay
		// hidden for 0.03 s.
		if (trait2 == GreenObject.GreenTrait2.MISSLE_CANNON)
		{
			if (!soundPlayed)
			{
				Sounds.PlaySound(SoundsEnum.LASER_CANNON);
				soundPlayed = true;
			}
			radius = 0.5f * UnitUtils.PLAYER_RADIUS;
			destroyTime = 10f;
		}
		else if (trait2 == GreenObject.GreenTrait2.MISSLE_FREEZE)
		{
			Sounds.PlaySound(SoundsEnum.LASER_PISTOL);
			radius = 0.4f * UnitUtils.PLAYER_RADIUS;
			destroyTime = 4f;
		}
		else if (trait2 == GreenObject.GreenTrait2.MISSLE_LASER_RED)
		{
			Sounds.PlaySound(SoundsEnum.LASER_PISTOL);
			radius = 0.4f * UnitUtils.PLAYER_RADIUS;
			destroyTime = 2f;
		}
		else if (trait2 == GreenObject.GreenTrait2.MISSLE_LASER_GREEN)
		{
			Sounds.PlaySound(SoundsEnum.LASER_PISTOL);
			radius = 0.4f * UnitUtils.PLAYER_RADIUS;
			destroyTime = 2f;
			delayShow = 0.03f;
			visible = false;
		}
		else if (trait2 == GreenObject.GreenTrait2.MISSLE_BIG_RED)
		{
			Sounds.PlaySound(SoundsEnum.LASER_PISTOL);
			radius = 0.5f * UnitUtils.PLAYER_RADIUS;
			destroyTime = 2f;
			delayShow = 0.03f;
			visible = false;
		}
	}
}
