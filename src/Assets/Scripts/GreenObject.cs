/*
 * Base level object: position, scale, rotation, optional AI, two trait tags that subclasses and
 * AIs switch on, a radius, and a vertex polygon for collision. The virtual hooks do nothing,
 * except MissleHit, which returns true. The helpers provide a bounding radius, a coarse distance
 * check used before finer tests, and an even-odd point-in-polygon test in XY.
 */
using System.Collections.Generic;
using UnityEngine;


public class GreenObject
{
	public enum GreenTrait
	{
		NONE,
		STICK,
		CANNON,
		PLAYER,
		OBJECT_SHAKER,
		SPECIAL_SIGN1,
		SPECIAL_SIGN2,
		SPECIAL_SIGN3,
		SPECIAL_SIGN4,
		TELEPORT_EFFECT,
		LAVA,
		GATE_END,
		GEM,
		ALIEN_RABIT,
		ALIEN_SUCKER,
		ALIEN_SUCKER_ENEMY,
		KEY_GATE,
		KEY,
		ALIEN_LION_ENEMY,
		GEAR_BUTTON,
		GEAR_GATE,
		GEAR_LASER,
		MISSLE,
		LASER_GATE_NODE,
		LASER_GATE,
		LASER_PISTOL,
		RED_ENEMY,
		ALIEN_ALLY,
		GEAR_PIPE,
		SWAMP,
		OUT_OF_AIR,
		ALIEN_FLOATER,
		ALIEN_SPIKER,
		SAND,
		CRAWLER,
		CRATE,
		CHAIN,
		CIRCLE_LASER,
		YELLOW_ENEMY,
		LASER_SWORD,
		BRICK,
		PLATFORM,
		LEAVER,
		CIRCLE_LASER_SMALL,
		SWORD_ARMORY,
		FORCE_FIELD,
		SOURCER_ARMORY,
		METEOR,
		BLUE_ENEMY,
		SPACESHIP,
		TEXT,
		STAR,
		CREDITS
	}

	public enum GreenTrait2
	{
		NONE,
		PLAYER_INTRO,
		PLAYER_TELEPORT_IN,
		DEBUG,
		STICK_LEFT,
		STICK_UP,
		STICK_DOWN,
		STICK_RIGHT,
		KEY_BLUE,
		KEY_GREEN,
		KEY_RED,
		KEY_CANNON,
		SPIKED,
		MISSLE_CANNON,
		SLOW,
		FAST,
		CUSTOM_AW,
		FIRST_RED,
		MISSLE_FREEZE,
		ALIEN_DROPPER,
		ALLY_CAPTURED,
		SECOND_RED,
		MISSLE_LASER_RED,
		MISSLE_LASER_GREEN,
		STILL_LEFT,
		STILL_RIGHT,
		AMBUSH_RED,
		JUMP_LEFT,
		ALLY_HELP,
		COMMANDO,
		FLOAT_VERT,
		FLOAT_DIAG,
		FIRST_CRAWLER,
		MISSLE_BIG_RED,
		SMALL_PATROL,
		NO_GRAV,
		LONG_RANGE,
		CONSTANT,
		LOOP_MOVE1,
		LARGE,
		YELLOW_FIRST,
		LEFT,
		RIGHT,
		UP,
		DOWN,
		LEFT_NEAR,
		RIGHT_NEAR,
		UP_NEAR,
		DOWN_NEAR,
		JUMPER,
		PLATFORM_CIRCLE,
		PLATFORM_CIRCLE2,
		TIMED_SPEC,
		TIMED_SPEC_OFF,
		BUTTON_GRAV,
		LAVA_RISING,
		PLATFORM_RISING,
		YELLOW_GUARD,
		LOOP_MOVE2,
		ALLY_RESCURE,
		GEM_END,
		ALLY_END,
		PLAYER_END
	}

	public GreenAI greenAI;

	public Vector3 position;

	public Vector3 scale = Vector3.one;

	public Quaternion rotation;

	public bool onlyForMissle;

	public bool contactSphere;

	public bool updated = true;

	public bool active = true;

	public bool visible = true;

	public GreenTrait trait;

	public GreenTrait2 trait2;

	public float radius;

	public List<Vector3> vertecs = new List<Vector3>();

	public bool[] activeEdges;

	public virtual void InitGreenObject()
	{
	}

	public virtual void UpdateGreenObject()
	{
	}

	public virtual void GreenCollision(GreenObject greenObj)
	{
	}

	public virtual void GreenContact(GreenObject greenObj)
	{
	}

	public virtual void ObjectHit(GreenObject gObj)
	{
	}

	/// <summary>
	/// Returning true tells the missile it is used up; an override that returns false lets the
	/// missile fly on.
	/// </summary>
	public virtual bool MissleHit(GreenMissle gMissle)
	{
		return true;
	}

	public virtual void SwordHit(GreenUnit gUnit)
	{
	}

	/// <summary>
	/// Only fills an unset radius: it becomes the distance from position to the farthest vertex, so
	/// the circle encloses the polygon.
	/// </summary>
	public void CalculateZeroRadius()
	{
		if (radius != 0f)
		{
			return;
		}
		for (int i = 0; i < vertecs.Count; i++)
		{
			if ((vertecs[i] - position).magnitude > radius)
			{
				radius = (vertecs[i] - position).magnitude;
			}
		}
	}

	/// <summary>
	/// Moves position and every vertex together so the polygon stays around the object.
	/// </summary>
	public void MoveBlock(Vector3 moveVector)
	{
		position += moveVector;
		for (int i = 0; i < vertecs.Count; i++)
		{
			vertecs[i] += moveVector;
		}
	}

	public bool CheckCollisionDistance(GreenObject otherObject)
	{
		// Coarse check with a 1-unit margin over the two radii, measured in 3D.
		if ((position - otherObject.position).magnitude < radius + otherObject.radius + 1f)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Even-odd ray test in XY: each edge that spans the point's y and crosses left of the point
	/// flips inside. For the unit square and point (0.5, 0.5), only the x = 0 edge counts, giving
	/// true. With no vertices the loop never runs and the result is false.
	/// </summary>
	public bool CheckPointCollision(Vector3 point)
	{
		int i = vertecs.Count - 1;
		bool inside = false;
		for (int j = 0; j < vertecs.Count; i = j++)
		{
			if (vertecs[j].y < point.y && vertecs[i].y >= point.y || vertecs[i].y < point.y && vertecs[j].y >= point.y)
			{
				if (vertecs[j].x <= point.x || vertecs[i].x <= point.x)
				{
					inside ^= vertecs[j].x + (point.y - vertecs[j].y) / (vertecs[i].y - vertecs[j].y) * (vertecs[i].x - vertecs[j].x) < point.x;
				}
			}
		}
		return inside;
	}

	public int GetVerticesCount()
	{
		return vertecs.Count;
	}

	public Vector3 GetVertex(int i)
	{
		return vertecs[i];
	}

	public bool IsPresent()
	{
		// Missile collision passes skip objects for which this is false.
		return active && updated && visible;
	}
}
