// One short test a job of ../shared/JOBS.md, through SceneLoader, GreenController and the level.
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
	/// <summary>
	/// Reads the name of the clip on the Sounds component's musicSource, so tests can tell which
	/// track is playing. The menu expects "Music0", level 1 "Music1" and level 22 "Music2".
	/// </summary>
	static string Music(Game game)
	{
		return game.Controller.GetComponent<Sounds>().musicSource.clip.name;
	}

	[Fact]
	public void LaunchShowsTheMainMenu()
	{
		// Prefs are given as space-separated key=value pairs. The saved high_time of 125 seconds
		// shows as 2:05 (two minutes and five seconds), next to the 12 best gems.
		using (Game game = new Game(prefs: "cLevel=3 has_high_score=1 high_gems=12 high_time=125"))
		{
			Assert.StartsWith("menu | Continue, best 12 gems 2:05", game.Run("frames 30"));
			Assert.Equal("Music0", Music(game));
		}
		// With no saved prefs, the menu offers Start at level 0 and keeps the best-score label
		// hidden.
		using (Game game = new Game())
		{
			Assert.StartsWith("menu | Start | saved level 0", game.Run("status"));
			Assert.False(game.Controller.menuObject.bestSceneScore.gameObject.activeSelf);
		}
	}

	[Fact]
	public void StartingAGameLoadsTheSavedLevel()
	{
		// Level text is keyed by the number before the colon. Each line names a GreenTrait and a
		// GreenTrait2, then gives numbers of which the first two are x and y, and ends with a
		// flag. Here one gem is added to the Floor layout, and the player comes to rest at -6.00,
		// -1.66.
		using (Game game = new Game(new[] { "1:" + Game.Floor + "GEM NONE -3 -1.4 0 0 0 true\n" }, "cLevel=1"))
		{
			Assert.StartsWith("game | level 1 | player -6.00,-1.66 alive", game.Run("click start\nframes 40"));
			GreenScene scene = game.Controller.greenScene;
			// The scene is pushed to z 30, and the spiker check below expects that same z.
			Assert.Equal(30f, scene.transform.position.z);
			// No BoxCollider at all and forty missile views are expected under the scene.
			Assert.Empty(scene.GetComponentsInChildren<BoxCollider>(true));
			Assert.Equal(40, scene.GetComponentsInChildren<SceneMissle>(true).Length);
			Assert.Equal(1, game.Level.GetLevelGems());
			// After 40 frames the camera follows the player on x to three decimals.
			Assert.Equal(game.Player.position.x, game.Controller.cameraFallow.transform.position.x, 3);
			Assert.True(game.Controller.gameMenuController.gameObject.activeInHierarchy);
			Assert.Equal("Music1", Music(game));
		}
		// Switches to a culture whose decimal separator is a comma, to show that positions come
		// out the same there. The finally block puts the old culture back so later tests keep
		// their own.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			using (Game game = new Game(new[] { "47:" + Game.Floor }, "cLevel=47"))
			{
				game.Run("click start\nframes 40");
				// The level text adds nothing to Floor, yet a spiker is expected at -26, -13.41 on
				// the scene's z of 30.
				Assert.Equal(new Vector3(-26f, -13.41f, 30f), game.Unit<UnitSpiker>().position);
			}
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void KeysAndGamepadMoveAndJump()
	{
		using (Game game = new Game(new[] { "1:" + Game.Floor }))
		{
			game.Start(1);
			// Thirty frames of RightArrow carry the player from -6 to a status x that begins with
			// -2.
			Assert.StartsWith("game | level 1 | player -2.", game.Run("hold RightArrow\nframes 30\nrelease RightArrow\nframes 30"));
			float floorY = game.Player.position.y;
			// Both jumps start from the same floor height. Holding Space 40 frames must rise more
			// than 2 units, while releasing after 3 frames must reach under half of that, so jump
			// height depends on how long Space is held.
			float fullJump = Peak(game, 40) - floorY;
			float shortJump = Peak(game, 3) - floorY;
			Assert.True(fullJump > 2f && shortJump < 0.5f * fullJump, fullJump + " " + shortJump);
			float x = game.Player.position.x;
			// The analog Horizontal axis moves the player at least one unit left in 30 frames.
			// Once the axis is back at 0 the player comes to rest, and another 30 frames leave x
			// unchanged to three decimals.
			game.Run("axis Horizontal -1\nframes 30\naxis Horizontal 0\nframes 30");
			float stopped = game.Player.position.x;
			Assert.True(stopped < x - 1f);
			game.Run("frames 30");
			Assert.Equal(stopped, game.Player.position.x, 3);
		}
	}

	// Holds Space for that many frames and answers the highest point of the jump.
	static float Peak(Game game, int holdFrames)
	{
		// Starts from the current height, so a jump that never rises returns the start value.
		float peak = game.Player.position.y;
		game.Run("hold Space");
		// Samples 90 single frames. With holdFrames of 90 or more, Space is never released and
		// stays held after the call.
		for (int frame = 0; frame < 90; frame++)
		{
			// Frames 0 to holdFrames - 1 run with Space held; the frame whose index equals
			// holdFrames releases it first.
			game.Run(frame == holdFrames ? "release Space\nframes 1" : "frames 1");
			peak = Mathf.Max(peak, game.Player.position.y);
		}
		return peak;
	}

	[Fact]
	public void TouchButtonsMoveThePlayer()
	{
		using (Game game = new Game(new[] { "1:" + Game.Floor }))
		{
			game.Start(1);
			// The on-screen right button drives the same movement as the arrow key, and the player
			// stops once it is let go.
			Assert.StartsWith("game | level 1 | player -2.", game.Run("touch right down\nframes 30\ntouch right up\nframes 30"));
			float x = game.Player.position.x;
			game.Run("frames 30");
			Assert.Equal(x, game.Player.position.x, 3);
			// First child sprite of the jump button. Its alpha is expected at 0 after a keyboard
			// jump and at 0.5 after the button itself is touched.
			tk2dSlicedSprite back = game.Controller.gameMenuController.jumpButton.transform.GetChild(0).GetComponent<tk2dSlicedSprite>();
			game.Run("tap Space\nframes 70");
			Assert.Equal(0f, back.color.a);
			game.Run("touch jump down\nframes 70\ntouch jump up\nframes 1");
			Assert.Equal(0.5f, back.color.a);
		}
	}

	[Fact]
	public void PlayerClimbsSlopesAndSticksUnderStickBlocks()
	{
		// The six numbers after the flag shape a block the player walks up. The player must end
		// above -1.2 yet left of x 2, sliding along an edge facing N.
		using (Game game = new Game(new[] { "1:" + Game.Floor + "NONE NONE 0 0 0 0 0 true -2 -2 2 0 2 -2\n" }))
		{
			game.Start(1);
			game.Run("hold RightArrow\nframes 60");
			Assert.True(game.Player.position.y > -1.2f && game.Player.position.x < 2f, game.Player.position.ToString());
			Assert.Equal(GreenEdge.EdgeDirection.N, game.Player.slideEdgeDir);
		}
		using (Game game = new Game(new[] { "1:" + Game.Floor + "STICK NONE -6 0.3 180 2 0.5 true\n" }))
		{
			game.Start(1);
			// The stick block sits at y 0.3 with height 0.5, rotated 180. Jumping into it plays
			// STICK.
			Assert.Contains("STICK", game.Run("frames 10\nhold Space\nframes 40\nrelease Space\nframes 60"));
			Assert.True(game.Player.stick);
			// 0.05 is the block's lower edge (0.3 minus half of 0.5), and the player hangs 0.34
			// below it, at -0.29.
			Assert.Equal(0.05f - 0.34f, game.Player.position.y, 2);
		}
	}

	[Fact]
	public void PowerFallKillsARedEnemyFromAbove()
	{
		// The player starts at 0, 3, straight above a red enemy standing on a floor 22 wide.
		string level = "PLAYER NONE 0 3 0 0 0 true\nNONE NONE 0 -2.5 0 22 1 true\nRED_ENEMY STILL_LEFT 0 -1.6 0 0 0 true\n";
		using (Game game = new Game(new[] { "1:" + level }))
		{
			game.Start(1);
			// Level 1 starts with the power attack, so LeftControl in mid air triggers the power
			// fall.
			Assert.Equal(GreenUnit.GreenWeapon.POWER_ATTACK, game.Player.greenWeapon);
			Assert.Contains("POWERFALL", game.Run("tap LeftControl\nframes 60"));
			Assert.False(game.Unit<UnitRed>().active);
			Assert.True(game.Player.active);
		}
	}

	[Fact]
	public void RedEnemyMissileDropsThePlayer()
	{
		using (Game game = new Game(new[] { "1:" + Game.Floor + "RED_ENEMY STILL_LEFT -2 -1.6 0 0 0 true\n" }))
		{
			game.Start(1);
			// A red enemy two units to the player's right fires and drops the player within 60
			// frames. The first missile in greenMissles is spent afterwards.
			Assert.Contains("dropped", game.Run("frames 60"));
			// Finds the missile view by its object's second trait. First throws if no red laser
			// view exists.
			SceneMissle missle = game.Controller.greenScene.GetComponentsInChildren<SceneMissle>(true).First(scene => scene.greenObject.trait2 == GreenObject.GreenTrait2.MISSLE_LASER_RED);
			Assert.Equal("laserRed06", missle.missleSprite.spriteName);
			Assert.False(game.Level.greenMissles[0].active);
		}
	}

	[Fact]
	public void EnemySuckerParalysesThePlayer()
	{
		using (Game game = new Game(new[] { "1:" + Game.Floor + "ALIEN_SUCKER_ENEMY NONE -4 -1.7 0 0 0 true\n" }))
		{
			game.Start(1);
			// Within 300 frames the sucker reaches the player and holds it, and 70 frames later
			// the continue screen is up.
			Assert.Contains("paralysed", game.Run("frames 300"));
			Assert.True(game.Unit<UnitSucker>().onTarget);
			Assert.StartsWith("continue", game.Run("frames 70"));
		}
	}

	[Fact]
	public void GearButtonOpensItsGate()
	{
		// The button lies under the player's start at x -3, so the fall presses it. The gate
		// shares its KEY_GREEN key.
		string level = "PLAYER NONE -3 0 0 0 0 true\nNONE NONE 0 -2.5 0 22 1 true\n"
			+ "GEAR_BUTTON KEY_GREEN -3 -1.9 0 1 0.2 true\nGEAR_GATE KEY_GREEN 3 -0.5 0 0.5 3 true\n";
		using (Game game = new Game(new[] { "1:" + level }))
		{
			game.Start(1);
			// Sound names come back joined by commas in the order played, so GEARS comes before
			// BUTTON.
			Assert.Contains("GEARS,BUTTON", game.Run("frames 90"));
			GreenGearButton button = game.Object<GreenGearButton>(GreenObject.GreenTrait.GEAR_BUTTON);
			Assert.True(button.on);
			// Once pressed, the button part sits at local y 0.04, and the gate has moved 0.9 below
			// its start of -0.5, to -1.4.
			Assert.Equal(0.04f, game.Scene<SceneButton>(button).buttonObject.localPosition.y, 3);
			Assert.Equal(-0.5f - 0.9f, game.Object<GreenGearGate>(GreenObject.GreenTrait.GEAR_GATE).position.y, 2);
		}
	}

	[Fact]
	public void EndGateSavesTheScoreAndLoadsTheNextLevel()
	{
		// The teleport effect is listed hidden. Walking right collects the gem at -3 and then
		// reaches the end gate at -1.
		string level = Game.Floor + "TELEPORT_EFFECT NONE -6 -1.6 0 0 0 false\nGEM NONE -3 -1.4 0 0 0 true\nGATE_END NONE -1 -1.3 0 0 0 true\n";
		using (Game game = new Game(new[] { "1:" + level, "2:" + Game.Floor }, "stored_gems=4"))
		{
			game.Start(1);
			Assert.Contains("TELEPORT", game.Run("hold RightArrow\nframes 60\nrelease RightArrow"));
			// Finishing level 1 saves level 2 and adds the gem to the stored 4, making 5. It also
			// raises ad_counter from unset to 1.
			Assert.Equal(2, GreenPrefs.GetCurrentLevel());
			Assert.Equal(5, GreenPrefs.GetStoredGems());
			Assert.Equal(1, PlayerPrefs.GetInt("ad_counter"));
			// The next level starts with its own gem count at 0, while the total stays at 5.
			Assert.StartsWith("game | level 2 | player -6.00,-1.66 alive | weapon POWER_ATTACK | gems 0 all 5", game.Run("frames 100"));
		}
	}

	[Fact]
	public void DeathShowsContinueAndContinueReloadsTheLevel()
	{
		// The ledge at -6 is only 4 wide, so holding right walks the player off it after the gem
		// at -5 is picked.
		string level = "PLAYER NONE -6 -1.6 0 0 0 true\nNONE NONE -6 -2.5 0 4 1 true\nGEM NONE -5 -1.4 0 0 0 true\n";
		using (Game game = new Game(new[] { "1:" + level }, "stored_gems=5"))
		{
			game.Start(1);
			// At the drop the gem still counts in the totals (5 stored plus 1), and the log holds
			// "Quo vadis?".
			Assert.Contains("dropped | weapon POWER_ATTACK | gems 1 all 6", game.Run("hold RightArrow\nframes 150\nrelease RightArrow"));
			Assert.Contains("Quo vadis?", game.Log);
			Assert.StartsWith("continue", game.Run("frames 60"));
			// While the continue screen shows, the camera stays where it is.
			Vector3 camera = game.Controller.cameraFallow.transform.position;
			game.Run("frames 30");
			Assert.Equal(camera, game.Controller.cameraFallow.transform.position);
			// Stored time has been written by the time continue is offered.
			Assert.True(GreenPrefs.GetStoredSec() > 0);
			// Continuing restarts level 1 and takes back the picked gem: gems 0 and all 5 again.
			Assert.StartsWith("game | level 1 | player -6.00,-1.66 alive | weapon POWER_ATTACK | gems 0 all 5", game.Run("click continue\nframes 40"));
		}
	}

	[Fact]
	public void EscapePausesAndExitsToTheMenu()
	{
		using (Game game = new Game(new[] { "1:" + Game.Floor }))
		{
			game.Start(1);
			// Escape pauses the game. With timeScale at 0, the held RightArrow leaves the player
			// at -6, and the music drops under 0.1 volume.
			Assert.StartsWith("pause", game.Run("tap Escape\nhold RightArrow\nframes 60"));
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(-6f, game.Player.position.x, 3);
			Assert.True(game.Controller.GetComponent<Sounds>().musicSource.volume < 0.1f);
			// JoystickButton10 resumes the game, and the held key moves the player again.
			Assert.StartsWith("game", game.Run("release RightArrow\ntap JoystickButton10\nhold RightArrow\nframes 30"));
			Assert.True(game.Player.position.x > -6f);
			// A second Escape from pause returns to the menu, restores timeScale to 1 and clears
			// the scene.
			Assert.StartsWith("menu | Continue", game.Run("release RightArrow\ntap Escape\ntap Escape"));
			Assert.Equal(1f, Time.timeScale);
			Assert.Null(game.Controller.greenScene);
			Assert.True(game.Controller.menuObject.lockedButton.gameObject.activeInHierarchy);
		}
	}

	[Fact]
	public void OptionsChangeLayoutAndMusicAndShowHeldKeys()
	{
		using (Game game = new Game())
		{
			// Options open on layout 1 with music on by default, and the pause button is hidden.
			Assert.StartsWith("options | Layout 1, music ON", game.Run("click options\nframes 2"));
			GameMenuController menu = game.Controller.gameMenuController;
			Assert.False(menu.pauseButton.activeInHierarchy);
			// Each click toggles its setting and saves it to PlayerPrefs at once. Layout 2 puts
			// the left controls at pixel offset 80, 160.
			Assert.StartsWith("options | Layout 2, music OFF", game.Run("click layout\nclick music"));
			Assert.Equal(2, PlayerPrefs.GetInt("layout"));
			Assert.Equal(0f, PlayerPrefs.GetFloat("music"));
			Assert.Equal(new Vector2(80f, 160f), menu.leftAnchoir.AnchorOffsetPixels);
			// A third layout click gives the left button's sprite dimensions of 170 by 170.
			game.Run("click layout");
			Assert.Equal(new Vector2(170f, 170f), menu.leftButton.transform.GetChild(0).GetComponent<tk2dSlicedSprite>().dimensions);
			// A held key lights its button with a green channel of 1, while an idle button stays
			// at alpha 0.5.
			game.Run("hold LeftArrow\nframes 1");
			Assert.Equal(1f, menu.leftButton.transform.GetChild(0).GetComponent<tk2dSlicedSprite>().color.g);
			Assert.Equal(0.5f, menu.rightButton.transform.GetChild(0).GetComponent<tk2dSlicedSprite>().color.a);
			Assert.StartsWith("menu", game.Run("release LeftArrow\ntap Escape"));
		}
		// The saved layout is read back when options open.
		using (Game game = new Game(prefs: "layout=2"))
		{
			Assert.StartsWith("options | Layout 2", game.Run("click options"));
		}
	}

	[Fact]
	public void TheLastLevelSavesTheHighScore()
	{
		string level = Game.Floor + "TEXT NONE 0 2 0 0 0 true\n";
		// Stored 7 gems in 125 seconds beats the saved best of 6 gems in 200. Reaching level 82
		// therefore makes 7 gems at 2:05 the new best shown on the menu.
		using (Game game = new Game(new[] { "82:" + level }, "stored_gems=7 stored_time=125 has_high_score=1 high_gems=6 high_time=200"))
		{
			// Level 82 gives no weapon, and its text object shows the stored gems and time.
			Assert.Contains("weapon NONE", game.Start(82));
			SceneScore text = game.Scene<SceneScore>(game.Object<GreenObject>(GreenObject.GreenTrait.TEXT));
			Assert.Equal("7", text.gemsScore.text);
			Assert.Equal("2:05", text.timeScore.text);
			Assert.StartsWith("menu | Continue, best 7 gems 2:05", game.Run("tap Escape\ntap Escape"));
		}
	}

	[Fact]
	public void SlidingTheLockStartsANewGame()
	{
		// The newgame click resets the saved level from 5 to 0, hides the locked button and leaves
		// the menu root showing.
		using (Game game = new Game(prefs: "cLevel=5"))
		{
			Assert.StartsWith("menu | Start | saved level 0", game.Run("click newgame"));
			Assert.False(game.Controller.menuObject.lockedButton.gameObject.activeSelf);
			Assert.True(game.Controller.menuObject.menuRoot.activeSelf);
		}
	}

	[Fact]
	public void TheIntroPlaysAndMovesOnToTheFirstLevel()
	{
		// The intro puts the player in PLAYER_INTRO mode, with three signs (two of them hidden), a
		// shaker and a hidden teleport effect.
		string intro = "PLAYER PLAYER_INTRO -3 -1.6 0 0 0 true\nSPECIAL_SIGN1 NONE 1.5 -1.5 0 0 0 true\nSPECIAL_SIGN2 NONE 0 1 0 0 0 false\n"
			+ "SPECIAL_SIGN3 NONE 0 2 0 0 0 false\nOBJECT_SHAKER NONE 2.5 -1.2 0 0 0 true\nTELEPORT_EFFECT NONE 0 -1.6 0 0 0 false\nNONE NONE 0 -2.5 0 12 1 true\n";
		using (Game game = new Game(new[] { "0:" + intro, "1:" + Game.Floor }))
		{
			// The intro shows the skip button and hides the game menu.
			Assert.StartsWith("game | level 0", game.Start(0));
			Assert.True(game.Controller.gameMenuController.skipButton.activeInHierarchy);
			Assert.False(game.Controller.gameMenuController.gameObject.activeInHierarchy);
			game.Run("frames 300");
			// After 300 frames the player has walked to x -0.61, and the second sign has appeared.
			Assert.Equal(-0.61f, game.Player.position.x, 2);
			Assert.True(game.Object<GreenObject>(GreenObject.GreenTrait.SPECIAL_SIGN2).visible);
			// After another 1500 frames the shaker has stopped, LIGHTNING has played just before
			// TELEPORT, and the player is hidden. Then 600 more frames bring level 1 without the
			// skip button.
			string sounds = game.Run("frames 1500");
			Assert.False(game.Object<GreenShaker>(GreenObject.GreenTrait.OBJECT_SHAKER).shake);
			Assert.Contains("LIGHTNING,TELEPORT", sounds);
			Assert.False(game.Player.visible);
			Assert.StartsWith("game | level 1", game.Run("frames 600"));
			Assert.False(game.Controller.gameMenuController.skipButton.activeInHierarchy);
		}
	}

	[Fact]
	public void EachWorldPlaysItsMusicAndEventsTheirSounds()
	{
		// Level 22 plays Music2, and both the jump and the gem at -5 give their sounds.
		using (Game game = new Game(new[] { "22:" + Game.Floor + "GEM NONE -5 -1.4 0 0 0 true\n" }))
		{
			game.Start(22);
			Assert.Equal("Music2", Music(game));
			string sounds = game.Run("frames 10\nhold RightArrow\ntap Space\nframes 60");
			Assert.Contains("JUMP", sounds);
			Assert.Contains("GEM", sounds);
		}
	}

	[Fact]
	public void TheFourthContinueShowsAnAd()
	{
		string level = "PLAYER NONE -6 -1.6 0 0 0 true\nRED_ENEMY STILL_LEFT -4 -1.6 0 0 0 true\nNONE NONE 0 -2.5 0 22 1 true\n";
		// ad_counter starts at 3, so the continue after this death is the fourth. It shows the
		// advertisement and resets the counter to 0.
		using (Game game = new Game(new[] { "1:" + level }, "ad_counter=3"))
		{
			game.Start(1);
			Assert.StartsWith("continue", game.Run("frames 150"));
			Assert.Contains("Advertisement shown", game.Log);
			Assert.Equal(0, PlayerPrefs.GetInt("ad_counter"));
		}
	}

	[Fact]
	public void SceneObjectsMirrorTheirObjects()
	{
		using (Game game = new Game(new[] { "1:" + Game.Floor + "GEM NONE -4 -1.4 0 0 0 true\n" }))
		{
			game.Start(1);
			// The scene views of the player and of the gem mirror their objects.
			ScenePlayer player = game.Scene<ScenePlayer>(game.Player);
			SceneObject gem = game.Scene<SceneObject>(game.Object<GreenGem>(GreenObject.GreenTrait.GEM));
			Assert.Equal("green_smile", player.smileSprite.spriteName);
			game.Run("hold RightArrow\nframes 40");
			// After 40 frames the player's view sits exactly on the player's position. The gem at
			// -4 has been picked, so its view's first child is off.
			Assert.Equal(game.Player.position, player.transform.position);
			Assert.False(gem.transform.GetChild(0).gameObject.activeSelf);
			// Dropping the player by hand turns the smile to green_tired and moves the view to z
			// -11 on the next frame.
			game.Player.DropUnit();
			game.Run("frames 1");
			Assert.Equal("green_tired", player.smileSprite.spriteName);
			Assert.Equal(-11f, player.transform.position.z, 3);
		}
	}
}
