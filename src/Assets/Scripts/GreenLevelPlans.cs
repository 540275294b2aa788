/*
 * Turns hard-coded text for each level into enemy unit objects. GetUnitPlans picks the string for
 * a level number, and GetUnitDescTable splits it into eight-token records and parses each one into
 * a UnitDesc. GetGreenUnit then builds a unit of the matching class and copies over its position,
 * rotation and flags. A level with no plan gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class GreenLevelPlans
{
	/// <summary>
	/// Returns a new list on every call; a level number with no plan yields an empty string and so
	/// an empty list.
	/// </summary>
	public static List<GreenUnit> GetUnitDescTable(int level)
	{
		List<GreenUnit> units = new List<GreenUnit>();
		string unitPlans = GreenLevelPlans.GetUnitPlans(level);
		if (!string.IsNullOrEmpty(unitPlans))
		{
			// Trim drops the trailing space that most plans end with. The split keeps empty
			// tokens, so fields must be separated by exactly one space or bar, or the parsing
			// below throws.
			string[] values = unitPlans.Trim().Split(new char[]
			{
				' ',
				'|'
			});
			// Each record is eight tokens: trait, trait2, x, y, rotation in degrees, visible,
			// sphere, flag. A token count that is not a multiple of eight makes the last record
			// index past the array and throw. Example: level 46 trims to eight tokens, giving one
			// record at (-15, 5).
			for (int i = 0; i < values.Length; i += 8)
			{
				GreenLevelPlans.UnitDesc unitDesc = new GreenLevelPlans.UnitDesc();
				// Enum names are matched ignoring case; an unknown name makes Enum.Parse throw.
				unitDesc.trait1 = (GreenObject.GreenTrait)Enum.Parse(typeof(GreenObject.GreenTrait), values[i], true);
				unitDesc.trait2 = (GreenObject.GreenTrait2)Enum.Parse(typeof(GreenObject.GreenTrait2), values[i + 1], true);
				// The invariant culture keeps '.' as the decimal point whatever the device locale;
				// every unit gets the same z from Z_POSITION.
				unitDesc.pos = new Vector3(float.Parse(values[i + 2], CultureInfo.InvariantCulture), float.Parse(values[i + 3], CultureInfo.InvariantCulture), GreenLevelPlans.Z_POSITION);
				unitDesc.rot = float.Parse(values[i + 4], CultureInfo.InvariantCulture);
				// Only the exact lowercase text "true" gives true; anything else, including
				// "True", gives false.
				unitDesc.visible = values[i + 5].Equals("true");
				unitDesc.sphere = values[i + 6].Equals("true");
				unitDesc.flag = values[i + 7].Equals("true");
				units.Add(GreenLevelPlans.GetGreenUnit(unitDesc));
			}
		}
		return units;
	}

	/// <summary>
	/// trait1 must be ALIEN_FLOATER, ALIEN_SPIKER or CRAWLER; for any other trait greenUnit stays
	/// null and the first assignment below throws a NullReferenceException.
	/// </summary>
	private static GreenUnit GetGreenUnit(GreenLevelPlans.UnitDesc uDesc)
	{
		GreenUnit greenUnit = null;
		if (uDesc.trait1 == GreenObject.GreenTrait.ALIEN_FLOATER)
		{
			greenUnit = new UnitFloater();
		}
		else if (uDesc.trait1 == GreenObject.GreenTrait.ALIEN_SPIKER)
		{
			greenUnit = new UnitSpiker();
		}
		else if (uDesc.trait1 == GreenObject.GreenTrait.CRAWLER)
		{
			// Only crawlers also keep the raw rotation in degrees as startRotDeg, alongside the
			// quaternion set below.
			greenUnit = new UnitCrawler
			{
				startRotDeg = uDesc.rot
			};
		}
		greenUnit.trait = uDesc.trait1;
		greenUnit.trait2 = uDesc.trait2;
		greenUnit.position = uDesc.pos;
		// The rotation token is a z-axis angle in degrees; for example, -90 turns the unit a
		// quarter turn clockwise in the XY plane.
		greenUnit.rotation = Quaternion.Euler(0f, 0f, uDesc.rot);
		greenUnit.visible = uDesc.visible;
		greenUnit.contactSphere = uDesc.sphere;
		return greenUnit;
	}

	/// <summary>
	/// Plans exist only for the level numbers tested below. Each returns a fixed string of
	/// eight-token records, and any other number returns an empty string.
	/// </summary>
	private static string GetUnitPlans(int level)
	{
		if (level == 43)
		{
			return "ALIEN_FLOATER FLOAT_VERT -29 -12 0 true true false ALIEN_FLOATER FLOAT_VERT -7 -12 0 true true false ALIEN_FLOATER FLOAT_VERT -13 -5 0 true true false ";
		}
		if (level == 44)
		{
			return "ALIEN_FLOATER FLOAT_VERT -31 -5.4 0 true true false ALIEN_FLOATER FLOAT_VERT -16.5 -4.7 0 true true false ALIEN_FLOATER FLOAT_VERT 6.3 -6.1 0 true true false ";
		}
		if (level == 45)
		{
			return "ALIEN_FLOATER FLOAT_DIAG -22 -12 0 true true false ALIEN_FLOATER FLOAT_DIAG -22 -4.6 0 true true false ALIEN_FLOATER FLOAT_DIAG 0 -9 0 true true false ";
		}
		if (level == 46)
		{
			return "ALIEN_FLOATER FLOAT_VERT -15 5 0 true true false ";
		}
		if (level == 47)
		{
			return "ALIEN_SPIKER NONE -26 -13.41 0 true true false ALIEN_SPIKER NONE -21.18 -10.91 180 true true false ALIEN_SPIKER NONE -7.15 -10.09 -90 true true false ALIEN_SPIKER NONE -3.12 -1.46 90 true true false";
		}
		if (level == 48)
		{
			return "ALIEN_FLOATER FLOAT_VERT 12.85 -7.26 0 true true false ALIEN_SPIKER NONE -29.28 -13.34 0 true true false ALIEN_SPIKER NONE -22.73 -12.25 0 true true false ALIEN_SPIKER NONE -16.31 -6.2 180 true true false ALIEN_SPIKER NONE -3.36 -4.82 0 true true false ALIEN_SPIKER NONE -3.36 -2.9 180 true true false ";
		}
		if (level == 49)
		{
			return "ALIEN_SPIKER NONE -25.65 -8.58 90 true true false ALIEN_FLOATER FLOAT_DIAG -21.5 -5.9 0 true true false ALIEN_SPIKER NONE -16.77 -7.37 0 true true false ALIEN_SPIKER NONE -1.61 -8.55 180 true true false ALIEN_FLOATER FLOAT_VERT 3.5 -3.7 0 true true false ";
		}
		if (level == 50)
		{
			return "ALIEN_SPIKER NONE -30.75 -3.23 0 true true false ALIEN_SPIKER NONE -11.98 -1.85 90 true true false ALIEN_FLOATER FLOAT_VERT -30.93 12.95 0 true true false ALIEN_FLOATER FLOAT_VERT -31.32 23.91 0 true true false ";
		}
		if (level == 52)
		{
			return "ALIEN_SPIKER NONE -24.35 -13.56 0 true true false ALIEN_FLOATER FLOAT_VERT -3.05 -6.55 0 true true false ";
		}
		if (level == 53)
		{
			return "ALIEN_SPIKER NONE -6.44 -2.29 0 true true false ALIEN_FLOATER FLOAT_DIAG -16.32 -8.49 0 true true false ";
		}
		if (level == 54)
		{
			return "ALIEN_SPIKER NONE -26.8 -13.56 0 true true false ALIEN_FLOATER FLOAT_VERT -13.2 -11.62 0 true true false ";
		}
		if (level == 55)
		{
			return "CRAWLER FIRST_CRAWLER -17 -25 0 true true false ";
		}
		if (level == 56)
		{
			return "CRAWLER SMALL_PATROL -18.7 -25 0 true true false CRAWLER SMALL_PATROL -6.82 -25 0 true true false CRAWLER NO_GRAV 6.52 -25.55 0 true true false CRAWLER NO_GRAV 20.58 -21 90 true true false ";
		}
		if (level == 57)
		{
			return "CRAWLER NO_GRAV -14 -21.8 180 true true false CRAWLER NO_GRAV 2.45 -21.7 -163.5 true true false CRAWLER NO_GRAV 8.2 -21.75 160 true true false ";
		}
		if (level == 58)
		{
			return "CRAWLER NO_GRAV -33 -25 0 true true false CRAWLER NO_GRAV -34 -13.4 0 true true false CRAWLER NO_GRAV -31.8 -18.14 0 true true false ";
		}
		if (level == 59)
		{
			return "CRAWLER LONG_RANGE -11.3 -26 0 true true false ";
		}
		if (level == 60)
		{
			return "CRAWLER LONG_RANGE -9.92 -29.29 0 true true false ";
		}
		if (level == 61)
		{
			return "CRAWLER NONE -1.8 -29.29 0 true true false ";
		}
		if (level == 71)
		{
			return "CRAWLER NONE 27.6 11.38 0 true true false ";
		}
		if (level == 72)
		{
			return "ALIEN_FLOATER FLOAT_VERT 28.4 1.5 0 true true false ALIEN_FLOATER FLOAT_VERT 37 1.7 0 true true false ";
		}
		if (level == 75)
		{
			return "CRAWLER NONE -6 -0.1 0 true true false CRAWLER NONE 3 -0.1 0 true true false CRAWLER NONE 21.5 -0.76 0 true true false CRAWLER NO_GRAV 21.5 3 180 true true false ";
		}
		return "";
	}

	/// <summary>
	/// Depth shared by every unit this class creates.
	/// </summary>
	private static float Z_POSITION = 30f;

	/// <summary>
	/// One parsed eight-token record, held in this class only between parsing and unit creation.
	/// </summary>
	public class UnitDesc
	{
		public GreenObject.GreenTrait trait1;

		public GreenObject.GreenTrait2 trait2;

		public Vector3 pos;

		public float rot;

		public bool visible;

		public bool sphere;

		public bool flag;
	}
}
