// The host: does the engine's part. Builds the scene named on the command line (default Menu),
// then runs the commands read from standard input, one a line, and exits at its end.
using System;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		Scenes.RegisterAll();
		Engine.LoadScene(args.Length > 0 ? args[0] : "Menu");
		string line;
		while ((line = Console.ReadLine()) != null) {
			Commands.Run(line);
		}
	}
}
