/*
 * Holds the live level: object, unit and pooled missile lists plus gem and timer counters, reached
 * through a static instance set by InitInstance. InitLevel fills the lists and the missile pool.
 * UpdateGame then updates missiles, objects and units in that order before testing present
 * missiles for collisions.
 */
using System.Collections.Generic;
using UnityEngine;

public class GreenLevelData
{
	public List<GreenObject> greenObjects = new List<GreenObject>();

	public UnitPlayer greenPlayer;

	public List<GreenUnit> greenUnits = new List<GreenUnit>();

	public List<GreenMissle> greenMissles = new List<GreenMissle>();

	public static int MAX_LASERS = 40;

	private int currentLevel;

	private int storedGems;

	private int currentGems;

	private float currentTime;

	private int levelGems;

	private static GreenLevelData instance;

	public static GreenLevelData Get()
	{
		return instance;
	}

	public void InitInstance()
	{
		instance = this;
	}

	public void UpdateGame()
	{
		// Levels 0 and 82 do not add to the level timer.
		if (currentLevel != 0 && currentLevel != 82)
		{
			currentTime += GreenTime.dt;
		}
		foreach (GreenMissle greenMissle in greenMissles)
		{
			if (greenMissle.updated)
			{
				greenMissle.UpdateGreenObject();
			}
		}
		foreach (GreenObject greenObject in greenObjects)
		{
			if (greenObject.updated || greenObject.greenAI != null)
			{
				greenObject.UpdateGreenObject();
			}
		}
		foreach (GreenUnit greenUnit in greenUnits)
		{
			if (greenUnit.updated || greenUnit.greenAI != null)
			{
				greenUnit.UpdateGreenObject();
			}
		}
		foreach (GreenMissle greenMissle in greenMissles)
		{
			if (greenMissle.IsPresent())
			{
				greenMissle.CheckCollisions();
			}
		}
	}

	public void InitLevel(int level)
	{
		currentLevel = level;
		levelGems = 0;
		List<GreenUnit> unitDescTable = GreenLevelPlans.GetUnitDescTable(level);
		for (int i = 0; i < unitDescTable.Count; i++)
		{
			greenUnits.Add(unitDescTable[i]);
		}
		foreach (GreenUnit greenUnit in greenUnits)
		{
			greenUnit.InitGreenObject();
		}
		foreach (GreenObject greenObject in greenObjects)
		{
			greenObject.InitGreenObject();
			// levelGems counts gems still to collect; IncrementGems moves one from here to
			// currentGems.
			if (greenObject.trait == GreenObject.GreenTrait.GEM)
			{
				levelGems++;
			}
		}
		// Pool of MAX_LASERS missiles, created hidden and not updated so CreateMissles sees every
		// slot as free.
		for (int k = 0; k < MAX_LASERS; k++)
		{
			GreenMissle greenMissle = new GreenMissle();
			greenMissle.updated = false;
			greenMissle.visible = false;
			greenMissles.Add(greenMissle);
			greenMissle.InitGreenObject();
		}
		// Weapon by level: 82 gets none, 63 and up the sword, 33 to 62 the blaster; below 33 the
		// current weapon is left as it is.
		if (currentLevel == 82)
		{
			greenPlayer.SetWeapon(GreenUnit.GreenWeapon.NONE);
		}
		else if (currentLevel >= 63)
		{
			greenPlayer.SetWeapon(GreenUnit.GreenWeapon.SWORD);
		}
		else if (currentLevel >= 33)
		{
			greenPlayer.SetWeapon(GreenUnit.GreenWeapon.BLASTER);
		}
	}

	public void CreateMissles(GreenObject greenSource, GreenObject.GreenTrait2 trait2, Vector3 position, Vector3 moveVector)
	{
		// Reuses the first missile whose updated flag is false; if all are in flight, nothing is
		// fired.
		for (int i = 0; i < this.greenMissles.Count; i++)
		{
			if (!this.greenMissles[i].updated)
			{
				this.greenMissles[i].SetMissleVisible(greenSource, trait2, position, moveVector);
				break;
			}
		}
	}

	public int GetLevelGems()
	{
		return levelGems;
	}

	public int GetAllGems()
	{
		return storedGems + currentGems;
	}

	public int GetCurrentGems()
	{
		return currentGems;
	}

	public int GetCurrentTime()
	{
		return (int)currentTime;
	}

	public void IncrementGems()
	{
		currentGems++;
		levelGems--;
	}

	/// <summary>
	/// Starts a fresh run: current gems and time go to zero, and GetAllGems adds the stored total
	/// on top.
	/// </summary>
	public void SetGemsCount(int storedGems)
	{
		this.storedGems = storedGems;
		currentGems = 0;
		currentTime = 0f;
	}

	public int GetCurrentLevel()
	{
		return currentLevel;
	}
}
