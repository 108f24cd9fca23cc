using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The start-up all tests share (TestLevel, once per process, as the example starts the game) and
/// the engine host's commands, which drive the scenes as a player does.
/// </summary>
public static class Play
{
	static Play()
	{
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Scenes.Register();
		Host.Scenes["Empty"] = () => { };
		new GameObject("TestLevel").AddComponent<TestLevel>();
	}

	/// <summary>
	/// A new game (the template's data, no achievements), then the scene and its first frame.
	/// </summary>
	public static void Scene(string name)
	{
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		GameDataManager.LoadGameData();
		AchievmentManager.Init();
		Application.LoadLevel(name);
		Do("frames 1");
	}

	public static string Do(params string[] commands)
	{
		var screen = new StringWriter();
		foreach (string command in commands)
		{
			Host.Execute(command, screen);
		}
		return screen.ToString();
	}

	public static T Get<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// The host's touch command at a world point, seen through the main camera.
	/// </summary>
	public static string TouchAt(float x, float y)
	{
		Vector3 point = Camera.main.WorldToScreenPoint(new Vector3(x, y));
		return FormattableString.Invariant($"touch {point.x} {point.y}");
	}

	public static List<object[]> Pushed(EventBus.EventTypes type)
	{
		var pushes = new List<object[]>();
		EventBus.Register(type, data => pushes.Add(data));
		return pushes;
	}

	public static string Log(params string[] commands)
	{
		TextWriter console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try
		{
			Do(commands);
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
	}

	public static Coin Coin(Coin.Types type)
	{
		Coin coin = new GameObject("Coin").AddComponent<Coin>();
		coin.Type = type;
		return coin;
	}

	/// <summary>
	/// A pickup of that power-up at the player, collected into the first slot and used from it.
	/// </summary>
	public static T Use<T>() where T : PowerUp
	{
		Player player = Get<Player>("Player");
		PathologicalGames.PoolManager.Pools["All"].Spawn(typeof(T).Name, player.transform.position, Quaternion.identity);
		Do("frames 2", "touch PowerupSlot_01");
		usedAt = Time.time - 1f / 60f;
		return player.GetComponent<T>();
	}

	private static float usedAt;

	/// <summary>
	/// Runs until just before the power-up's upgrade duration is up, then past it.
	/// </summary>
	public static void RunOut(PowerUp powerUp)
	{
		Do("frames " + (int)((powerUp.GetDuration() - (Time.time - usedAt)) * 60 - 10));
		Assert.True(powerUp.enabled);
		Do("frames 20");
		Assert.False(powerUp.enabled);
		Assert.Equal(PowerUpManager.PowerUpState.Idle, powerUp.GetComponent<PowerUpManager>().CurrentPowerupState);
	}
}
