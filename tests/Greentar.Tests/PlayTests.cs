// Play in a level: weapons, missiles, enemies and allies, level objects, the intro and the outro.
using System.Linq;
using UnityEngine;
using Xunit;
using static GreenObject;

public class PlayTests
{
	[Fact]
	public void EachLevelGivesItsWeapon()
	{
		// Levels 32, 33, 63 and 82 each open with a different weapon. Two Escapes between starts
		// pause and then return to the menu.
		using (Game game = new Game(new[] { "32:" + Game.Floor, "33:" + Game.Floor, "63:" + Game.Floor, "82:" + Game.Floor }))
		{
			Assert.Contains("weapon POWER_ATTACK", game.Start(32));
			game.Run("tap Escape\ntap Escape");
			Assert.Contains("weapon BLASTER", game.Start(33));
			game.Run("tap Escape\ntap Escape");
			Assert.Contains("weapon SWORD", game.Start(63));
			game.Run("tap Escape\ntap Escape");
			Assert.Contains("weapon NONE", game.Start(82));
		}
	}

	[Fact]
	public void ThePistolGivesTheBlasterWhichFiresGreenMissles()
	{
		// The pistol at -5 lies one unit right of the player's start at -6, and the red enemy at 3
		// faces right, away from the player.
		string level = Game.Floor + "LASER_PISTOL NONE -5 -1.4 0 0 0 true\nRED_ENEMY STILL_RIGHT 3 -1.6 0 0 0 true\n";
		using (Game game = new Game(new[] { "1:" + level }))
		{
			game.Start(1);
			// Fifteen frames of walking reach the pistol, which swaps the weapon to the blaster
			// and shows the blaster's view.
			Assert.Contains("PICK_ITEM", game.Run("hold RightArrow\nframes 15\nrelease RightArrow\nframes 30"));
			Assert.Equal(GreenUnit.GreenWeapon.BLASTER, game.Player.greenWeapon);
			Assert.True(game.Scene<ScenePlayer>(game.Player).blasterRootObject.activeSelf);
			// The blaster shot plays LASER_PISTOL, and its missile carries the green laser trait.
			// Within 90 frames it fells the red enemy.
			Assert.Contains("LASER_PISTOL", game.Run("tap LeftControl\nframes 5"));
			Assert.Equal(GreenTrait2.MISSLE_LASER_GREEN, TraitOf(game));
			Assert.Contains("FALLENEMY", game.Run("frames 90"));
			Assert.False(game.Unit<UnitRed>().active);
		}
	}

	/// <summary>
	/// Returns the second trait of the first missile with updated set. First throws
	/// InvalidOperationException when no missile is updated.
	/// </summary>
	static GreenTrait2 TraitOf(Game game)
	{
		return game.Level.greenMissles.First(missle => missle.updated).trait2;
	}

	[Fact]
	public void TheSwordSlashesOnReleaseAndBreaksBricks()
	{
		// Level 63 hands out the sword, and the red at -5.4 stands within reach of the player at
		// -6.
		using (Game game = new Game(new[] { "63:" + Game.Floor + "RED_ENEMY STILL_LEFT -5.4 -1.6 0 0 0 true\n" }))
		{
			game.Start(63);
			// A tap slashes at once: one of three swing sounds and the enemy's fall both play
			// within 10 frames.
			string slash = game.Run("tap LeftControl\nframes 10");
			Assert.Matches("SWORD_SWING_[123]", slash);
			Assert.Contains("FALLENEMY", slash);
			Assert.False(game.Unit<UnitRed>().active);
		}
		using (Game game = new Game(new[] { "63:" + Game.Floor + "BRICK NONE -4.85 -1.65 0 0.7 0.7 true\n" }))
		{
			game.Start(63);
			// The brick at -4.85 breaks with a puff. Its object turns invisible, and its view
			// shows the puff effect.
			Assert.Contains("CRATE_PUFF", game.Run("frames 10\ntap LeftControl\nframes 10"));
			GreenObject brick = game.Object<GreenObject>(GreenTrait.BRICK);
			Assert.False(brick.visible);
			Assert.True(game.Scene<SceneBrick>(brick).puffEffect.gameObject.activeSelf);
		}
	}

	[Fact]
	public void HoldingTheSwordReflectsMisslesAndParriesYellowSwords()
	{
		using (Game game = new Game(new[] { "63:" + Game.Floor + "RED_ENEMY STILL_LEFT -2 -1.6 0 0 0 true\n" }))
		{
			game.Start(63);
			// Holding LeftControl keeps the sword up. The red shot coming from the right is sent
			// back, its moveVector.x turning positive, and the player survives.
			Assert.Contains("LASER_REFLECT", game.Run("hold LeftControl\nframes 60"));
			Assert.True(game.Player.active);
			Assert.True(game.Level.greenMissles[0].moveVector.x > 0f);
		}
		using (Game game = new Game(new[] { "63:" + Game.Floor + "YELLOW_ENEMY JUMPER -5 -1.6 0 0 0 true\n" }))
		{
			game.Start(63);
			// A jumping yellow attacks within 120 frames, and the held sword blocks it.
			Assert.Contains("SWORD_BLOCK", game.Run("hold LeftControl\nframes 120"));
			Assert.True(game.Player.active);
		}
		using (Game game = new Game(new[] { "63:" + Game.Floor + "YELLOW_ENEMY NONE 2 -1.6 0 0 0 true\nYELLOW_ENEMY NONE 3 -1.6 0 0 0 true\n" }))
		{
			game.Start(63);
			// Calls SwordHit directly between two yellows, without input. With swordAttack 0 and
			// swordSide -1 set on the attacker, the struck yellow must record a block and the
			// attacker must stay active.
			UnitYellow[] yellows = game.Level.greenUnits.OfType<UnitYellow>().ToArray();
			yellows[1].swordAttack = 0;
			yellows[1].swordSide = -1;
			yellows[1].SwordHit(yellows[0]);
			Assert.True(yellows[0].swordBlocked && yellows[1].active);
		}
	}

	[Fact]
	public void ACutChainDropsItsCrateOnTheUnitBelow()
	{
		// The player stands on a ledge that spans -9 to -5, beside the chain at -4.4. The crate
		// hangs on the chain above an ally at the same x.
		string level = "PLAYER NONE -5.15 1.5 0 0 0 true\nNONE NONE 0 -2.5 0 22 1 true\nNONE NONE -7 0.5 0 4 1 true\n"
			+ "CHAIN NONE -4.4 2 0 0.1 2 true\nCRATE NONE -4.4 0.3 0 0.6 0.6 true\nALIEN_ALLY NONE -4.4 -1.6 0 0 0 true\n";
		using (Game game = new Game(new[] { "63:" + level }))
		{
			game.Start(63);
			// The slash cuts the chain. Forty frames later the crate has landed with a puff, the
			// ally is gone and the chain's sprite is hidden.
			Assert.Contains("CHAIN_HIT", game.Run("tap LeftControl\nframes 20"));
			Assert.Contains("CRATE_PUFF", game.Run("frames 40"));
			Assert.False(game.Unit<UnitAlly>().active);
			Assert.False(game.Scene<SceneRope>(game.Object<GreenObject>(GreenTrait.CHAIN)).sandSprite.gameObject.activeSelf);
		}
	}

	[Fact]
	public void TheFirstRedFreezesThePlayerAndTheLevelEndsThreeSecondsLater()
	{
		string level = "PLAYER NONE -6 -17.6 0 0 0 true\nNONE NONE 0 -18.5 0 22 1 true\nRED_ENEMY FIRST_RED -2 -17.6 0 0 0 true\n";
		using (Game game = new Game(new[] { "1:" + level, "2:" + Game.Floor }))
		{
			game.Start(1);
			// The FIRST_RED enemy freezes the player within 60 frames. Level 1 still runs after
			// 210 frames in all and gives way to level 2 by frame 300.
			Assert.Contains("frozen", game.Run("frames 60"));
			Assert.Contains("level 1", game.Run("frames 150"));
			Assert.StartsWith("game | level 2", game.Run("frames 90"));
		}
	}

	[Fact]
	public void CannonShotsBreakSandSwitchOnPipesAndBounceOffLaserGates()
	{
		// The player falls onto the red button at x 0, which starts the KEY_RED lasers. Their
		// shots reach the sand at -5, the blue pipe that drives the gate at 8, and the laser gate
		// and small circle laser at x 5.
		string level = "PLAYER NONE 0 0 0 0 0 true\nNONE NONE 0 -2.5 0 22 1 true\nGEAR_BUTTON KEY_RED 0 -1.9 0 1 0.2 true\n"
			+ "GEAR_LASER KEY_RED -2 -1.6 90 0 0 true\nSAND NONE -5 -1.68 0 0.64 0.64 true\n"
			+ "GEAR_LASER KEY_RED 2 -1.6 -90 0 0 true\nGEAR_PIPE KEY_BLUE 5 -1.6 0 0.4 0.4 true\nGEAR_GATE KEY_BLUE 8 -0.5 0 0.5 3 true\n"
			+ "GEAR_LASER KEY_RED 2 1 -90 0 0 true\nLASER_GATE CONSTANT 5 1 0 0.3 1 true\n"
			+ "GEAR_LASER KEY_RED 2 3 -90 0 0 true\nCIRCLE_LASER_SMALL NONE 5 3 0 0 0 true\n"
			+ "GEAR_LASER KEY_RED -7.52 5 180 0 0 true\nCIRCLE_LASER_SMALL NONE -8 2 0 0 0 true\n";
		using (Game game = new Game(new[] { "1:" + level }))
		{
			game.Start(1);
			Assert.Contains("BUTTON", game.Run("frames 30"));
			string sounds = game.Run("frames 60");
			Assert.Contains("LASER_CANNON", sounds);
			Assert.Contains("SAND_BREAK", sounds);
			Assert.Contains("PIPE_HIT", sounds);
			Assert.Contains("LASER_REFLECT", sounds);
			// Hitting the pipe turns it on, hides its liquid and toggles the blue gate.
			Assert.True(game.Object<GearPipe>(GreenTrait.GEAR_PIPE).on);
			Assert.False(game.Scene<ScenePipe>(game.Object<GearPipe>(GreenTrait.GEAR_PIPE)).liquidObject.gameObject.activeSelf);
			Assert.True(game.Object<GreenGearGate>(GreenTrait.GEAR_GATE).toogle);
			// Shots at heights 1 and 3 come back moving left from the laser gate and the small
			// circle laser.
			Assert.Contains(game.Level.greenMissles, missle => missle.updated && missle.moveVector.x < 0f && Mathf.Abs(missle.position.y - 1f) < 0.01f);
			Assert.Contains(game.Level.greenMissles, missle => missle.updated && missle.moveVector.x < 0f && Mathf.Abs(missle.position.y - 3f) < 0.01f);
			Assert.Contains(game.Level.greenMissles, missle => missle.updated && missle.position.x < 0f && missle.moveVector.x > 4f);
			// After these 90 frames the sand is left with a durability of 1.
			Assert.Equal(1, game.Object<GreenSand>(GreenTrait.SAND).sandDurability);
		}
	}

	[Fact]
	public void TheBlueEnemyReversesTheControlsThenLetsGo()
	{
		// Replace moves the player only if Floor contains "PLAYER NONE -6"; otherwise the player
		// stays where Floor puts it.
		using (Game game = new Game(new[] { "1:" + Game.Floor.Replace("PLAYER NONE -6", "PLAYER NONE -3") + "BLUE_ENEMY NONE 5 -1.6 0 0 0 true\nALIEN_ALLY NONE 8 -1.6 0 0 0 true\n" }))
		{
			// The blue enemy at 5 takes hold as soon as the level starts. About 250 frames later
			// the second stage sets swirlState to 2.
			Assert.Contains("MIND_CONTROLL1", game.Start(1));
			SpriteSwirl swirl = game.Scene<ScenePlayer>(game.Player).swirlSprite;
			Assert.True(swirl.gameObject.activeSelf);
			Assert.Contains("MIND_CONTROLL2", game.Run("frames 250"));
			Assert.Equal(2, game.Player.swirlState);
			float x = game.Player.position.x;
			// In that state the controls are reversed: holding right moves the player left, with a
			// flat smile. After 300 more frames swirlState is back to 0 and the swirl is hidden.
			game.Run("hold RightArrow\nframes 20\nrelease RightArrow");
			Assert.True(game.Player.position.x < x);
			Assert.Equal(GreenUnit.GreenSmile.FLAT, game.Player.greenSmile);
			game.Run("frames 300");
			Assert.Equal(0, game.Player.swirlState);
			Assert.False(swirl.gameObject.activeSelf);
		}
	}

	[Fact]
	public void PowerFallLandingsShakeTheDropperLoose()
	{
		// The player carries the ALIEN_DROPPER trait, and the sucker hangs from the ledge at
		// height 3, straight above the player.
		string level = "PLAYER ALIEN_DROPPER -6 -1.6 0 0 0 true\nNONE NONE 0 -2.5 0 22 1 true\nNONE NONE -6 3 0 4 0.4 true\n"
			+ "ALIEN_SUCKER ALIEN_DROPPER -6 2.4 0 0 0 true\n";
		using (Game game = new Game(new[] { "1:" + level }))
		{
			game.Start(1);
			UnitSucker sucker = game.Unit<UnitSucker>();
			game.Run("frames 10");
			Assert.True(sucker.stick);
			// Each pass jumps, power-falls with LeftControl and lands. Every landing raises
			// dropShake by one, from 1 through 4.
			for (int landing = 1; landing <= 4; landing++)
			{
				Assert.Contains("TREMBLE", game.Run("hold Space\nframes 10\nrelease Space\ntap LeftControl\nframes 60"));
				Assert.Equal(landing, sucker.dropShake);
			}
			// After the fourth landing the sucker lies on the floor, whose top is -2, raised by
			// 0.85 of 0.34, about -1.71.
			Assert.Equal(-2f + 0.85f * 0.34f, sucker.position.y, 2);
		}
	}

	[Fact]
	public void LionsChaseKillAndJump()
	{
		// The spiked lion at -4 runs at the player, drops it within 60 frames and ends left of -5.
		// Over the next 120 frames it rises above -0.5, which is a jump from the floor.
		using (Game game = new Game(new[] { "1:" + Game.Floor + "ALIEN_LION_ENEMY SPIKED -4 -1.6 0 0 0 true\n" }))
		{
			game.Start(1);
			UnitLion lion = game.Unit<UnitLion>();
			Assert.Contains("dropped", game.Run("frames 60"));
			Assert.True(lion.position.x < -5f);
			float peak = lion.position.y;
			for (int frame = 0; frame < 120; frame++)
			{
				game.Run("frames 1");
				peak = Mathf.Max(peak, lion.position.y);
			}
			Assert.True(peak > -0.5f, "peak " + peak);
		}
	}

	[Fact]
	public void FloatersFollowSpikersSpringOutAndCrawlersFire()
	{
		// The level text names only the player and a ledge, yet each check finds a unit of level
		// 46, 47 or 55.
		using (Game game = new Game(new[] { "46:PLAYER NONE -15 2 0 0 0 true\nNONE NONE -15 1 0 6 1 true\n" }))
		{
			game.Start(46);
			Assert.Contains("dropped", game.Run("frames 180"));
			// The floater's target is the player itself, the same instance.
			Assert.Same(game.Player, game.Unit<UnitFloater>().greenTarget);
		}
		using (Game game = new Game(new[] { "47:PLAYER NONE -4 -1.1 0 0 0 true\nNONE NONE -3 -2 0 4 1 true\n" }))
		{
			game.Start(47);
			Assert.Contains("dropped", game.Run("frames 30"));
			// The last spiker has sprung out to the left, past -3.32, which is 0.2 beyond -3.12.
			Assert.True(game.Level.greenUnits.OfType<UnitSpiker>().Last().position.x < -3.12f - 0.2f);
		}
		using (Game game = new Game(new[] { "55:PLAYER NONE -10 -24.6 0 0 0 true\nNONE NONE -12 -25.5 0 30 1 true\n" }))
		{
			// Crawlers switch on as soon as level 55 starts. The first updated missile carries the
			// big red trait, and the first active crawler view's eye is dark red at 0.5.
			Assert.Contains("CRAWLER_ON", game.Start(55));
			Assert.Contains("dropped", game.Run("frames 120"));
			Assert.Equal(GreenTrait2.MISSLE_BIG_RED, TraitOf(game));
			Assert.Equal(new Color(0.5f, 0f, 0f), game.Controller.greenScene.GetComponentsInChildren<SceneCrawler>(false)[0].eyeSprite.color);
		}
	}

	[Fact]
	public void TheCapturedAllyWalksOutWhenItsGateOpens()
	{
		// The captured ally waits behind a gate that is rotated 90 and listed hidden. The gate is
		// keyed to the green button under the player.
		string level = "PLAYER NONE -6 0 0 0 0 true\nNONE NONE 0 -2.5 0 22 1 true\nGEAR_BUTTON KEY_GREEN -6 -1.9 0 1 0.2 true\n"
			+ "ALIEN_ALLY ALLY_CAPTURED -2 -1.6 0 0 0 true\nGEAR_GATE KEY_GREEN -2 -0.5 90 0.5 3 false\n";
		using (Game game = new Game(new[] { "1:" + level }))
		{
			game.Start(1);
			UnitAlly ally = game.Unit<UnitAlly>();
			Assert.Equal("ally_sad", game.Scene<ScenePlayer>(ally).smileSprite.spriteName);
			// Landing on the button plays GEARS and triggers the ally. The ally still stands at -2
			// after 300 frames and has walked left past -3, happy, 120 frames later.
			Assert.Contains("GEARS", game.Run("frames 30"));
			Assert.True(ally.triggered);
			game.Run("frames 300");
			Assert.Equal(-2f, ally.position.x, 1);
			game.Run("frames 120");
			Assert.True(ally.position.x < -3f);
			Assert.Equal("ally_happy", game.Scene<ScenePlayer>(ally).smileSprite.spriteName);
		}
	}

	[Fact]
	public void SandCrumblesASecondAfterATouch()
	{
		// The sand block spans -1.32 to -0.68, so the player first rests at -0.68 plus 0.34, that
		// is -0.34. After the block crumbles, the player falls to the floor at -1.66.
		using (Game game = new Game(new[] { "1:" + "PLAYER NONE -3 0 0 0 0 true\nNONE NONE 0 -2.5 0 22 1 true\nSAND NONE -3 -1 0 0.64 0.64 true\n" }))
		{
			game.Start(1);
			GreenSand sand = game.Object<GreenSand>(GreenTrait.SAND);
			SceneSand scene = game.Scene<SceneSand>(sand);
			// The touch plays SAND_BREAK and swaps in the broken sprite. The block still holds at
			// 70 frames, puffs within 90, and the puff is over by 130.
			Assert.Contains("SAND_BREAK", game.Run("frames 30"));
			Assert.Equal("blockGrey_broken", scene.sandSprite.spriteName);
			Assert.Contains("player -3.00,-0.34", game.Run("frames 40"));
			Assert.Contains("SAND_PUFF", game.Run("frames 20"));
			Assert.True(scene.puffEffect.gameObject.activeSelf);
			Assert.Contains("player -3.00,-1.66", game.Run("frames 40"));
			Assert.False(scene.puffEffect.gameObject.activeSelf);
		}
	}

	[Fact]
	public void LaserGatesBlinkAndDropUnitsInside()
	{
		// The gate at the player's x of -6 is listed hidden and stays off for 110 frames. It
		// switches on with LASERGATE within the next 20 and drops the player on the very next
		// frame.
		using (Game game = new Game(new[] { "1:" + Game.Floor + "LASER_GATE NONE -6 -0.5 0 0.3 3 false\n" }))
		{
			game.Start(1);
			Assert.Contains("alive", game.Run("frames 110"));
			Assert.Contains("LASERGATE", game.Run("frames 20"));
			Assert.Contains("dropped", game.Run("frames 1"));
			Assert.True(game.Object<GreenObject>(GreenTrait.LASER_GATE).visible);
		}
	}

	[Fact]
	public void CircleLasersMoveAndKill()
	{
		// The circle laser travels right from -9, drops the player at -6 within 30 frames and ends
		// more than one unit from its start.
		using (Game game = new Game(new[] { "1:" + Game.Floor + "CIRCLE_LASER RIGHT -9 -1.2 0 0 0 true\n" }))
		{
			game.Start(1);
			Assert.Contains("dropped", game.Run("frames 30"));
			Assert.True(game.Object<GreenObject>(GreenTrait.CIRCLE_LASER).position.x > -9f + 1f);
		}
	}

	[Fact]
	public void PlatformsCarryThePlayerAndALeaverStartsTheNearest()
	{
		// The player stands on a platform moving right. A leaver at -3 sits in its path, and a
		// lift at -3, -4 waits below.
		string level = "PLAYER NONE -6 0 0 0 0 true\nPLATFORM RIGHT -6 -1.5 0 2 0.3 true\nLEAVER NONE -3 -1.1 0 0 0 true\nPLATFORM UP -3 -4 0 2 0.3 true\n";
		using (Game game = new Game(new[] { "1:" + level }))
		{
			game.Start(1);
			GreenObject carrier = game.Level.greenObjects.First(platform => platform.trait2 == GreenTrait2.RIGHT);
			GreenObject lift = game.Level.greenObjects.First(platform => platform.trait2 == GreenTrait2.UP);
			game.Run("frames 40");
			// Once aboard, the player's offset from the carrier holds to two decimals, and the
			// lift stays at -4 until the leaver is switched.
			float offset = game.Player.position.x - carrier.position.x;
			Assert.DoesNotContain("LEAVER", game.Run("frames 20"));
			Assert.Equal(offset, game.Player.position.x - carrier.position.x, 2);
			Assert.Equal(-4f, lift.position.y, 3);
			// Reaching the leaver plays LEAVER and flips its base sprite to switchRed_right.
			// Thirty frames later the lift has risen above -3.5.
			Assert.Contains("LEAVER", game.Run("frames 30"));
			Assert.Equal("switchRed_right", game.Scene<SceneLeaver>(game.Object<GreenLeaver>(GreenTrait.LEAVER)).baseSprite.spriteName);
			game.Run("frames 30");
			Assert.True(lift.position.y > -3.5f);
		}
		// A rising platform carries the player toward a block at height 10.
		using (Game game = new Game(new[] { "1:PLAYER NONE 6 0 0 0 0 true\nPLATFORM PLATFORM_RISING 6 -1.5 0 2 0.3 true\nNONE NONE 6 10 0 2 1 true\n" }))
		{
			game.Start(1);
			game.Run("frames 60");
			GreenObject rising = game.Object<GreenObject>(GreenTrait.PLATFORM);
			Assert.True(rising.position.y > -0.5f);
			// The player rides on top, at the platform's y plus half its 0.3 height plus the
			// player's 0.34.
			Assert.Equal(rising.position.y + 0.15f + 0.34f, game.Player.position.y, 1);
		}
	}

	[Fact]
	public void TheForceFieldPushesAndPulses()
	{
		using (Game game = new Game(new[] { "1:" + Game.Floor + "FORCE_FIELD NONE -5 -1.6 0 0 0 true\n" }))
		{
			game.Start(1);
			// The force field at -5, next to the player, grows and pushes the player left of -6.
			ForceEffect effect = game.Scene<SceneForce>(game.Object<GreenObject>(GreenTrait.FORCE_FIELD)).forceEffect;
			Assert.True(effect.gameObject.activeSelf);
			float scale = effect.transform.localScale.x;
			game.Run("frames 30");
			Assert.True(effect.transform.localScale.x > scale);
			Assert.True(game.Player.position.x < -6f);
			float largest = 0f;
			// Steps one frame at a time while the scale keeps growing, for at most 40 frames. It
			// stops on the first frame the scale falls below the largest value seen.
			for (int frame = 0; frame < 40 && effect.transform.localScale.x >= largest; frame++)
			{
				largest = effect.transform.localScale.x;
				game.Run("frames 1");
			}
			// A pulse first passes 0.9 and then collapses below 0.2.
			Assert.True(largest > 0.9f && effect.transform.localScale.x < 0.2f, largest + " " + effect.transform.localScale.x);
		}
	}

	[Fact]
	public void LavaKillsAndRisingLavaRises()
	{
		// Rising lava starting at -4 leaves the player alive for 40 frames and drops it by frame
		// 80.
		using (Game game = new Game(new[] { "1:" + Game.Floor + "LAVA LAVA_RISING 0 -4 0 22 2 true\n" }))
		{
			game.Start(1);
			Assert.Contains("alive", game.Run("frames 40"));
			Assert.Contains("dropped", game.Run("frames 40"));
		}
		// With only lava under the player, the fall onto it drops the player within 60 frames.
		using (Game game = new Game(new[] { "1:PLAYER NONE -6 0 0 0 0 true\nLAVA NONE -6 -2.5 0 4 1 true\n" }))
		{
			game.Start(1);
			Assert.Contains("dropped", game.Run("frames 60"));
		}
	}

	[Fact]
	public void TheTeleportShowsThePlayerInAtTheStart()
	{
		using (Game game = new Game(new[] { "1:" + Game.Floor + "TELEPORT_EFFECT NONE -6 -1.6 0 0 0 false\n" }))
		{
			// The hidden teleport effect at the start plays TELEPORT. The player's first child is
			// off while the effect's is on.
			Assert.Contains("TELEPORT", game.Start(1));
			GameObject player = game.Scene<SceneObject>(game.Player).transform.GetChild(0).gameObject;
			GameObject teleport = game.Scene<SceneObject>(game.Object<GreenObject>(GreenTrait.TELEPORT_EFFECT)).transform.GetChild(0).gameObject;
			Assert.False(player.activeSelf);
			Assert.True(teleport.activeSelf);
			// The player shows within 40 frames, and the effect is gone within 80.
			game.Run("frames 40");
			Assert.True(player.activeSelf);
			game.Run("frames 40");
			Assert.False(teleport.activeSelf);
		}
	}

	[Fact]
	public void AnEndGemEndsTheLevelTwoSecondsAfterItIsPicked()
	{
		// Picking up the end gem stores 1 gem. Level 1 runs for 100 more frames, and level 2
		// starts within another 40.
		using (Game game = new Game(new[] { "1:" + Game.Floor + "GEM GEM_END -5 -1.4 0 0 0 true\n", "2:" + Game.Floor }))
		{
			game.Start(1);
			Assert.Contains("GEM", game.Run("hold RightArrow\nframes 20\nrelease RightArrow"));
			Assert.Contains("level 1", game.Run("frames 100"));
			Assert.Contains("level 2", game.Run("frames 40"));
			Assert.Equal(1, GreenPrefs.GetStoredGems());
		}
	}

	[Fact]
	public void TheStartKeySkipsTheIntro()
	{
		using (Game game = new Game(new[] { "0:PLAYER PLAYER_INTRO -3 -1.6 0 0 0 true\nNONE NONE 0 -2.5 0 12 1 true\n", "1:" + Game.Floor }))
		{
			game.Start(0);
			// JoystickButton10 ends the intro at once, and level 1 is loaded within 40 frames.
			Assert.StartsWith("game | level 1", game.Run("tap JoystickButton10\nframes 40"));
		}
	}

	[Fact]
	public void TheOutroFliesAwayAndEndsAtTheMainMenu()
	{
		string outro = "PLAYER PLAYER_END -6 -1.6 0 0 0 true\nALIEN_ALLY ALLY_END -2 -1.6 0 0 0 true\nSPACESHIP PLAYER_END -3 -1 0 0 0 true\n"
			+ "SPACESHIP ALLY_END -1 -1 0 0 0 true\nTEXT NONE 0 2 0 0 0 false\nCREDITS NONE 0 -4 0 0 0 false\nSTAR NONE 3 12 0 0 0 true\n"
			+ "NONE NONE 0 -2.5 0 22 1 true\nNONE NONE 0 20 0 22 1 true\n";
		// stored_gems of 3 with no stored time gives a best of 3 gems at 0:00 at the end.
		using (Game game = new Game(new[] { "82:" + outro }, "stored_gems=3"))
		{
			game.Start(82);
			// Game controls are blocked for the whole outro.
			Assert.True(game.Controller.blockGameControlls);
			// After 700 frames the player has flown above 5 and the ally rides at its ship's
			// height. The text shows the 3 stored gems, and the star has moved down from 12.
			game.Run("frames 700");
			Assert.True(game.Player.position.y > 5f);
			Assert.Equal(game.Level.greenObjects.First(ship => ship.trait2 == GreenTrait2.ALLY_END).position.y, game.Unit<UnitAlly>().position.y, 1);
			Assert.True(game.Object<GreenObject>(GreenTrait.TEXT).visible);
			Assert.Equal("3", game.Scene<SceneScore>(game.Object<GreenObject>(GreenTrait.TEXT)).gemsScore.text);
			Assert.True(game.Object<GreenObject>(GreenTrait.STAR).position.y < 12f);
			game.Run("frames 1000");
			Assert.True(game.Object<GreenObject>(GreenTrait.CREDITS).visible);
			// The credits appear by frame 1700, and the menu returns by frame 3800 with the score
			// saved as the best.
			Assert.StartsWith("menu | Start, best 3 gems 0:00 | saved level 0", game.Run("frames 2100"));
			Assert.Equal(3, GreenPrefs.GetHighGems());
		}
	}

	[Fact]
	public void WallJumpsSwampsAndOutOfAir()
	{
		// The player starts at -9.5 instead of -6, so that walking left brings it against an edge.
		using (Game game = new Game(new[] { "1:" + Game.Floor.Replace("PLAYER NONE -6", "PLAYER NONE -9.5") }))
		{
			game.Start(1);
			// After sliding, the vertical edge is ES and no horizontal edge is touched. Tapping
			// Space then jumps the player right, past -9.3.
			game.Run("frames 10\nhold LeftArrow\nframes 20\nhold Space\nframes 12\nrelease Space\nframes 4");
			Assert.Equal(GreenEdge.EdgeDirection.ES, game.Player.verticalEdgeDir);
			Assert.Equal(GreenEdge.EdgeDirection.NONE, game.Player.horizontalEdgeDir);
			Assert.Contains("JUMP", game.Run("tap Space\nrelease LeftArrow\nframes 8"));
			Assert.True(game.Player.position.x > -9.3f, game.Player.position.ToString());
		}
		using (Game game = new Game(new[] { "1:PLAYER NONE -6 0 0 0 0 true\nNONE NONE 0 -2.5 0 22 1 true\nSWAMP NONE -6 -1.9 0 2 0.2 true\n" }))
		{
			game.Start(1);
			// The swamp marks the player and lets it sink below -1.46.
			Assert.Contains("SWAMP", game.Run("frames 40"));
			Assert.True(game.Player.swamp);
			Assert.True(game.Player.position.y < -1.46f);
		}
		using (Game game = new Game(new[] { "1:PLAYER NONE -6 0 0 0 0 true\nNONE NONE 0 -2.5 0 22 1 true\nOUT_OF_AIR NONE -6 -1.9 0 2 0.2 true\n" }))
		{
			game.Start(1);
			// An OUT_OF_AIR zone drops the player and stops its updates.
			Assert.Contains("dropped", game.Run("frames 40"));
			Assert.False(game.Player.updated);
		}
	}

	[Fact]
	public void AFallenYellowFirstLeavesItsSwordToThePlayer()
	{
		// On level 33 the YELLOW_FIRST enemy stands inside a hidden laser gate, and a hidden sword
		// lies at 5.
		string level = Game.Floor + "YELLOW_ENEMY YELLOW_FIRST -2 -1.6 0 0 0 true\nLASER_GATE NONE -2 -0.5 0 0.3 3 false\nLASER_SWORD NONE 5 -1.4 0 0 0 false\n";
		using (Game game = new Game(new[] { "33:" + level }))
		{
			game.Start(33);
			game.Run("frames 130");
			// Once the gate fells the yellow, it has no weapon left and the sword becomes visible.
			// Walking right then picks the sword up as the player's weapon.
			Assert.False(game.Unit<UnitYellow>().active);
			Assert.Equal(GreenUnit.GreenWeapon.NONE, game.Unit<UnitYellow>().greenWeapon);
			GreenLaserSword sword = game.Object<GreenLaserSword>(GreenTrait.LASER_SWORD);
			Assert.True(sword.visible);
			Assert.Contains("PICK_ITEM", game.Run("frames 120\nhold RightArrow\nframes 60"));
			Assert.Equal(GreenUnit.GreenWeapon.SWORD, game.Player.greenWeapon);
		}
	}

	[Fact]
	public void UnitVisualsFollowTheirState()
	{
		using (Game game = new Game(new[] { "63:" + Game.Floor }))
		{
			game.Start(63);
			// The sword trail renders only during a slash: it is off before, on right after the
			// tap, and off again 10 frames later.
			Renderer trail = game.Scene<ScenePlayer>(game.Player).swordStoreObject.GetComponentsInChildren<Xft.XWeaponTrail>(true)[0].trailRenderer;
			Assert.False(trail.enabled);
			game.Run("tap LeftControl");
			Assert.True(trail.enabled);
			game.Run("frames 10");
			Assert.False(trail.enabled);
		}
		// A wall 0.3 wide at -3.5 stands between the red enemy and the player.
		using (Game game = new Game(new[] { "1:" + Game.Floor + "RED_ENEMY STILL_LEFT -2 -1.6 0 0 0 true\nNONE NONE -3.5 -1 0 0.3 2 true\n" }))
		{
			game.Start(1);
			game.Run("frames 40");
			SceneMissle missle = game.Controller.greenScene.GetComponentsInChildren<SceneMissle>(true).First(scene => scene.greenObject.trait2 == GreenTrait2.MISSLE_LASER_RED);
			Assert.False(missle.greenObject.active);
			Assert.True(missle.puffEffect.gameObject.activeSelf);
			// The missile stops at the wall's right face, -3.5 plus 0.15, that is -3.35. The puff
			// is expected 0.136 right of that and is gone within 40 more frames.
			Assert.Equal(-3.35f + 0.136f, missle.puffEffect.transform.position.x, 2);
			game.Run("frames 40");
			Assert.False(missle.puffEffect.gameObject.activeSelf);
		}
		using (Game game = new Game(new[] { "1:" + Game.Floor + "ALIEN_SUCKER_ENEMY NONE -3 -1.7 0 0 0 true\n" }))
		{
			game.Start(1);
			game.Run("frames 30");
			// The sucker looks at the player on its left, so its eye sits more than 0.07 left of
			// its body. The body is also squashed, wider than 1.05 and shorter than 0.95.
			SceneAlienEnemy sucker = game.Scene<SceneAlienEnemy>(game.Unit<UnitSucker>());
			Assert.True(sucker.eyeObject.transform.position.x < sucker.backSprite.transform.position.x - 0.07f);
			Assert.True(sucker.backSprite.scale.x > 1.05f && sucker.backSprite.scale.y < 0.95f);
		}
	}
}
