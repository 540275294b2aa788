// Runs the game as the host does: SceneLoader, the host's content and level reader, frames and
// typed commands. Each test gets a fresh engine, fresh preferences and its own level files.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
	public const string Floor = "PLAYER NONE -6 -1.6 0 0 0 true\nNONE NONE 0 -2.5 0 22 1 true\nNONE NONE -10.5 1 0 1 6 true\nNONE NONE 10.5 1 0 1 6 true\n";

	readonly string folder = Path.Combine(Path.GetTempPath(), "greentar-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	public HostGame Host { get; }

	// levels: "N: level text" pairs; prefs: key=value lines saved before the launch.
	public Game(string[] levels = null, string prefs = "")
	{
		Directory.CreateDirectory(folder);
		foreach (string level in levels ?? new string[0])
		{
			int split = level.IndexOf(':');
			File.WriteAllText(Path.Combine(folder, "SceneRoot" + level.Substring(0, split) + ".txt"), level.Substring(split + 1));
		}
		File.WriteAllText(Path.Combine(folder, "prefs.txt"), prefs.Replace(' ', '\n'));
		Console.SetOut(log);
		Engine.Reset();
		GreenInput.leftAction = GreenInput.rightAction = GreenInput.jumpAction = GreenInput.attackAction = GreenAction.NONE;
		GreenInput.currentLeftType = GreenInput.currentRightType = GreenInput.currentJumpType = GreenInput.currentAttackType = GreenInput.INPUT_TYPE.TOUCHPAD;
		GreenInput.gamepadOverride = false;
		PlayerPrefs.UseFile(Path.Combine(folder, "prefs.txt"));
		Host = new HostGame(folder);
		Host.Frames(30);
	}

	public GreenController Controller { get { return Host.Controller; } }
	public GreenLevelData Level { get { return Controller.levelData; } }
	public UnitPlayer Player { get { return Level.greenPlayer; } }
	public string Log { get { return log.ToString(); } }

	// Runs the commands, one a line, as the host does, and answers the status line after the last
	// (with the sounds of them all), or what went wrong.
	public string Run(string commands)
	{
		foreach (string command in commands.Split('\n'))
		{
			string failure = Host.Execute(command.Trim());
			if (failure != null)
			{
				return failure;
			}
		}
		return Host.Status();
	}

	// Starts the level from the menu; answers once it is loaded and shown, before its first frame.
	public string Start(int level)
	{
		GreenPrefs.SetCurrentLevel(level);
		Run("click start");
		GameMenuController menu = Controller.gameMenuController;
		do
		{
			Host.Frames(1);
		}
		while (!Controller.gameStarted || !(menu.gameObject.activeSelf || menu.skipButton.activeSelf));
		return Run("frames 1");
	}

	public T Unit<T>() where T : GreenUnit
	{
		return Level.greenUnits.OfType<T>().First();
	}

	public T Object<T>(GreenObject.GreenTrait trait) where T : GreenObject
	{
		return (T)Level.greenObjects.First(greenObject => greenObject.trait == trait);
	}

	public T Scene<T>(GreenObject greenObject) where T : SceneObject
	{
		return (T)Controller.greenScene.sceneObjects.First(sceneObject => sceneObject.greenObject == greenObject);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(folder, true);
		Assert.Empty(Engine.errors);
	}
}
