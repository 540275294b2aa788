// Greentar's host: does Unity's part. Usage: dotnet run --project examples/Host [levels folder]
// Reads commands from standard input, one a line, and prints a status line after each.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string levels = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "Levels");
		PlayerPrefs.UseFile("playerprefs.txt");
		HostGame game = new HostGame(levels);
		Console.WriteLine(game.Run("frames 30"));
		string line;
		while (!game.Ended && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine(game.Run(line));
		}
	}
}
