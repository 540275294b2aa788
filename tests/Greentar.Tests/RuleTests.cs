// The rules the jobs rest on: edges, polygons, box colliders, the level's range, reflection,
// the level plans, scores and times, the ad counter and the input steps.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GreenEdge;

public class RuleTests
{
	[Fact]
	public void EdgeDirectionIsTheOutsideOfAClockwiseEdge()
	{
		// A two-point edge running +x faces N and the same edge reversed faces S, so the result
		// depends on the order of the points. The one-argument form takes the edge vector itself.
		// GetEdgeType gives H for (-5,1) and V for (1,-3), following the larger of the x and y
		// parts.
		Assert.Equal(EdgeDirection.N, GetEdgeDirection(new Vector3(0f, 0f, 0f), new Vector3(2f, 0f, 0f)));
		Assert.Equal(EdgeDirection.S, GetEdgeDirection(new Vector3(2f, 0f, 0f), new Vector3(0f, 0f, 0f)));
		Assert.Equal(EdgeDirection.ES, GetEdgeDirection(new Vector3(0f, 2f, 0f), new Vector3(0f, 0f, 0f)));
		Assert.Equal(EdgeDirection.WN, GetEdgeDirection(new Vector3(0f, 0f, 0f), new Vector3(0.5f, 2f, 0f)));
		Assert.Equal(EdgeDirection.EN, GetEdgeDirection(new Vector3(1f, 0.5f, 0f)));
		Assert.Equal(EdgeType.H, GetEdgeType(new Vector3(-5f, 1f, 0f)));
		Assert.Equal(EdgeType.V, GetEdgeType(new Vector3(1f, -3f, 0f)));
	}

	[Fact]
	public void PointsInsideAPolygonAndObjectsNearEachOther()
	{
		GreenObject triangle = new GreenObject { position = new Vector3(0f, 0f, 30f) };
		triangle.vertecs.AddRange(new[] { new Vector3(-2f, -2f, 30f), new Vector3(2f, 0f, 30f), new Vector3(2f, -2f, 30f) });
		// The radius comes out as the distance to the farthest vertex: (-2,-2) and (2,-2) are both
		// sqrt(8) ≈ 2.83 from the origin, and (2,0) is only 2 away.
		triangle.CalculateZeroRadius();
		Assert.Equal(Math.Sqrt(8), triangle.radius, 4);
		// The probe points have z 0 while the vertices have z 30, and (1,-1) still counts as
		// inside, so only x and y decide. (-1,0) lies above the edge from (-2,-2) to (2,0), and
		// (3,-1) lies right of x = 2.
		Assert.True(triangle.CheckPointCollision(new Vector3(1f, -1f, 0f)));
		Assert.False(triangle.CheckPointCollision(new Vector3(-1f, 0f, 0f)));
		Assert.False(triangle.CheckPointCollision(new Vector3(3f, -1f, 0f)));
		GreenObject near = new GreenObject { position = new Vector3(3.5f, 0f, 30f), radius = 0.4f };
		// At 3.5 the check passes even though the radii add up to only 2.83 + 0.4 = 3.23. At 4.5
		// it fails.
		Assert.True(triangle.CheckCollisionDistance(near));
		near.position.x = 4.5f;
		Assert.False(triangle.CheckCollisionDistance(near));
	}

	[Fact]
	public void BoxColliderCornersGoClockwiseFromTheTopLeft()
	{
		GameObject box = new GameObject();
		box.transform.position = new Vector3(3f, 4f, 30f);
		box.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
		SceneObject sceneObject = box.AddComponent<SceneObject>();
		BoxCollider collider = box.AddComponent<BoxCollider>();
		collider.size = new Vector3(2f, 1f, 1f);
		collider.center = new Vector3(1f, 0f, 0f);
		GreenObject greenObject = new GreenObject();
		// The box center (1,0) turned 90° becomes (0,1), which puts the world center at (3,5). The
		// 2-unit x size now runs along y, so the corners span x 2.5..3.5 and y 4..6. They are
		// listed from (2.5,4) up the left side and then across.
		SceneUtils.ConvertBoxCollider(greenObject, sceneObject);
		Vector3[] expected = { new Vector3(2.5f, 4f, 30f), new Vector3(2.5f, 6f, 30f), new Vector3(3.5f, 6f, 30f), new Vector3(3.5f, 4f, 30f) };
		// Zip stops at the shorter list, so the count is checked on its own. The message prints
		// the vertices if the assert fails.
		Assert.True(expected.Zip(greenObject.vertecs, (a, b) => a == b).All(same => same) && greenObject.vertecs.Count == 4, string.Join(" ", greenObject.vertecs));

		GreenObject polygon = new GreenObject();
		polygon.vertecs.Add(Vector3.zero);
		// An object that already has vertices keeps its single vertex, and no box corners are
		// appended.
		SceneUtils.ConvertBoxCollider(polygon, sceneObject);
		Assert.Single(polygon.vertecs);
	}

	[Fact]
	public void TheSceneRangeIsTheLevelsBoundsWithAMargin()
	{
		GreenLevelData levelData = new GreenLevelData();
		levelData.InitInstance();
		GreenObject block = new GreenObject { position = new Vector3(0f, 0f, 30f) };
		block.vertecs.AddRange(new[] { new Vector3(-10f, 1f, 30f), new Vector3(10f, 1f, 30f), new Vector3(10f, -1f, 30f), new Vector3(-10f, -1f, 30f) });
		levelData.greenObjects.Add(block);
		UnitPlayer unit = new UnitPlayer { position = new Vector3(0f, 20f, 30f) };
		levelData.greenUnits.Add(unit);
		CameraFallow camera = new GameObject().AddComponent<CameraFallow>();
		camera.InitSceneBounds();
		// The unit sits 19 units above the block's top and still counts as in range.
		Assert.True(camera.IsInSceneRange(unit));
		unit.position = new Vector3(14.9f, -5.9f, 30f);
		// The block spans x -10..10 and y -1..1. The limits show up between 14.9 and 15.1 on x and
		// between -5.9 and -6.1 on y, a margin of about 5 past the block.
		Assert.True(camera.IsInSceneRange(unit));
		unit.position = new Vector3(15.1f, 0f, 30f);
		Assert.False(camera.IsInSceneRange(unit));
		unit.position = new Vector3(0f, -6.1f, 30f);
		Assert.False(camera.IsInSceneRange(unit));
	}

	[Fact]
	public void MisslesReflectOffWallsAndFloors()
	{
		// The part of the velocity along the second vector is kept and the part across it is
		// negated. With up, x flips from -5 to 5; with right, y flips from -5 to 5.
		Assert.True(GreenLogics.GetReflectionVector(new Vector3(-5f, 0f, 0f), Vector3.up) == new Vector3(5f, 0f, 0f));
		Assert.True(GreenLogics.GetReflectionVector(new Vector3(-5f, -5f, 0f), Vector3.right) == new Vector3(-5f, 5f, 0f));
	}

	[Fact]
	public void LevelPlansGiveTheUnitsOfTheirLevels()
	{
		List<GreenUnit> spikers = GreenLevelPlans.GetUnitDescTable(47);
		Assert.Equal(4, spikers.Count);
		Assert.All(spikers, unit => Assert.IsType<UnitSpiker>(unit));
		Assert.Equal(new Vector3(-21.18f, -10.91f, 30f), spikers[1].position);
		// Rotating up yields down, so this spiker is placed upside down.
		Assert.Equal(Vector3.down.y, (spikers[1].rotation * Vector3.up).y, 4);
		Assert.True(spikers[1].visible && spikers[1].contactSphere);
		UnitCrawler crawler = (UnitCrawler)GreenLevelPlans.GetUnitDescTable(57)[1];
		Assert.Equal(-163.5f, crawler.startRotDeg);
		Assert.Equal(GreenObject.GreenTrait2.NO_GRAV, crawler.trait2);
		Assert.Equal(GreenObject.GreenTrait.ALIEN_FLOATER, GreenLevelPlans.GetUnitDescTable(49)[1].trait);
		// A level with no units yields an empty list, not null.
		Assert.Empty(GreenLevelPlans.GetUnitDescTable(51));
	}

	[Fact]
	public void StoredTimesAndTheHighScore()
	{
		using (new Game(prefs: "stored_gems=9 stored_time=125"))
		{
			// The stored 125 seconds format as minutes and zero-padded seconds, 2:05.
			Assert.Equal("2:05", GreenPrefs.GetStoredTime());
			Assert.False(GreenPrefs.HasHighScore());
			GreenPrefs.UpdateMaxScore();
			Assert.True(GreenPrefs.HasHighScore());
			Assert.Equal(9, GreenPrefs.GetHighGems());
			Assert.Equal("2:05", GreenPrefs.GetHighTime());
			GreenPrefs.UpdateTimeCount(356400);
			GreenPrefs.UpdateGemCount(-1);
			// Losing a gem and running a very long time does not replace the high score. The
			// stored time then shows as LONG.
			GreenPrefs.UpdateMaxScore();
			Assert.Equal(9, GreenPrefs.GetHighGems());
			Assert.Equal("2:05", GreenPrefs.GetHighTime());
			Assert.Equal("LONG", GreenPrefs.GetStoredTime());
			GreenPrefs.NewGameStats();
			GreenPrefs.UpdateGemCount(9);
			GreenPrefs.UpdateTimeCount(61);
			// A fresh game that reaches 9 gems in 61 seconds replaces the high time with 1:01.
			GreenPrefs.UpdateMaxScore();
			Assert.Equal("1:01", GreenPrefs.GetHighTime());
		}
	}

	[Fact]
	public void AdsComeAfterFourEndsThenEveryTwoAtMostOnceInFiveMinutes()
	{
		using (Game game = new Game())
		{
			AdStarter ads = game.Controller.adStarter;
			// The first three checks refuse an ad and the fourth allows one.
			Assert.Equal(new[] { false, false, false, true }, Enumerable.Range(0, 4).Select(_ => ads.CheckPlayAd()));
			ads.JustPlayAd();
			Assert.Equal(1, game.Log.Split("Advertisement shown").Length - 1);
			// These are two more ends after an ad, but under five minutes have passed, so both are
			// refused.
			Assert.False(ads.CheckPlayAd());
			Assert.False(ads.CheckPlayAd());
			// Once 300 seconds have passed, the next check allows an ad again.
			Engine.Step(300f);
			Assert.True(ads.CheckPlayAd());
		}
	}

	[Fact]
	public void ADelayedAdPlaysThenClears()
	{
		using (Game game = new Game())
		{
			bool cleared = false;
			game.Controller.adStarter.DelayAd(1f, () => cleared = true);
			game.Run("frames 30");
			// One second has not yet passed after 30 frames, so nothing is shown.
			Assert.DoesNotContain("Advertisement shown", game.Log);
			game.Run("frames 40");
			Assert.Contains("Advertisement shown", game.Log);
			// The ad has appeared, but the callback has not run yet. It runs during the following
			// 60 frames.
			Assert.False(cleared);
			game.Run("frames 60");
			Assert.True(cleared);
		}
	}

	[Fact]
	public void KeyAndGamepadActionsStepDownPressUpNone()
	{
		using (Game game = new Game())
		{
			game.Run("click options\nhold LeftArrow\nframes 1");
			List<GreenAction> steps = new List<GreenAction> { GreenInput.leftAction };
			game.Run("frames 1");
			steps.Add(GreenInput.leftAction);
			game.Run("release LeftArrow\nframes 1");
			steps.Add(GreenInput.leftAction);
			game.Run("frames 1");
			steps.Add(GreenInput.leftAction);
			Input.SetAxis("DPadH1", 1f);
			game.Run("frames 1");
			steps.Add(GreenInput.rightAction);
			game.Run("frames 1");
			steps.Add(GreenInput.rightAction);
			Input.SetAxis("DPadH1", 0f);
			game.Run("frames 1");
			steps.Add(GreenInput.rightAction);
			game.Run("frames 1");
			steps.Add(GreenInput.rightAction);
			GreenAction[] cycle = { GreenAction.DOWN, GreenAction.PRESS, GreenAction.UP, GreenAction.NONE };
			// The key and the DPadH1 axis each go through the same four steps, one per frame:
			// DOWN, PRESS, UP, NONE.
			Assert.Equal(cycle.Concat(cycle), steps);
			// Gamepad input sets the override flag.
			Assert.True(GreenInput.gamepadOverride);
		}
	}

	[Fact]
	public void ATouchPressesOnlyItsButtonAndLetsGoWhenTheFingerLifts()
	{
		using (Game game = new Game(new[] { "1:" + Game.Floor }))
		{
			game.Start(1);
			game.Run("touch attack down\nframes 1");
			Assert.Equal(GreenAction.DOWN, GreenInput.attackAction);
			// A touch on the attack button leaves the jump action untouched.
			Assert.Equal(GreenAction.NONE, GreenInput.jumpAction);
			game.Run("frames 1");
			Assert.Equal(GreenAction.PRESS, GreenInput.attackAction);
			game.Run("touch attack up\nframes 1");
			Assert.Equal(GreenAction.UP, GreenInput.attackAction);
			game.Run("frames 1");
			Assert.Equal(GreenAction.NONE, GreenInput.attackAction);
			// Once Escape is tapped, the touch controls are no longer shown, so the touch is
			// refused with this message.
			Assert.Equal("the touch controls are not shown", game.Run("tap Escape\ntouch left down"));
		}
	}
}
