using System;
using UnityEngine;

/// <summary>
/// dotnet run --project example -- [SCENE] [--manager] [--android] [--lang es] [--seed N], then one
/// command a line until the end of the input or Quit.
/// </summary>
public static class Program {
	public static void Main (string[] args) {
		Host.Start(args);
		string line;
		while (!Engine.hasQuit && (line= Console.ReadLine()) != null) {
			Host.Run(line);
		}
	}
}
