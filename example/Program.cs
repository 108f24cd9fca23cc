using System;
using UnityEngine;

/// <summary>
/// The start, doing the engine's part: the project's layers, scenes and power-up prefabs, the
/// start object, the first scene (StartScreen, or the one named as the first argument), then the
/// engine's command loop on standard input.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		new GameObject("TestLevel").AddComponent<TestLevel>();
		Application.LoadLevel(args.Length > 0 ? args[0] : "StartScreen");
		Host.Run(Console.In, Console.Out);
	}
}
