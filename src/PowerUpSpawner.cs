/*
 * Picks a power-up prefab at random using fixed weights. Awake loads every prefab under the
 * Resources folder into a static name table and sums the weights. GetPowerupByWeight then walks
 * the running totals until the roll falls below one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PowerUpSpawner : MonoBehaviour
{
	private const string PowerupPath = "Prefabs/Level/PowerUps/";

	private static Dictionary<string, GameObject> powerups = new Dictionary<string, GameObject>();
	
	private static string[] powerupNames = new string[]
	{
		"Superman",
		"Star",
		"Timefreeze",
		"Teleport",
		"CoinMagnet"
	};
	
	private static int[] PowerupWeights = new int[]
	{
		15,
		18,
		21,
		22,
		24
	};
	private static int powerupRange = 0;

	private void Awake()
	{
		LoadPowerupPrefabs();

		CalculateRange();
	}

	private void CalculateRange()
	{
		powerupRange = 0;
		
		foreach (int weight in PowerupWeights)
		{
			powerupRange += weight;
		}
	}

	private void LoadPowerupPrefabs()
	{
		powerups.Clear();

		GameObject[] powerupPrefabs = Resources.LoadAll<GameObject>(PowerupPath);
		foreach (GameObject prefab in powerupPrefabs)
		{
			powerups.Add(prefab.name, prefab);
		}
	}

	public static GameObject GetPowerupByWeight()
	{
		// The weights total 100, so rnd lies in 0–99; e.g. 20 fails at 15, passes at 33 and picks
		// "Star". Every entry in powerupNames must be a loaded prefab name.
		int rnd = UnityEngine.Random.Range(0, powerupRange);

		int count = 0;
		for (int i = 0; i < PowerupWeights.Length; i++)
		{
			count += PowerupWeights[i];

			if (rnd < count)
			{
				string name = powerupNames[i];
				return powerups[name];
			}
		}

		return null;
	}
}
