/*
 * Placed marker that may spawn a power-up once, on Start. Its tier's enum value is compared with
 * the "PowerupChance" upgrade value. If the tier is within it, a weighted-random power-up is
 * spawned from the "All" pool and the marker is deactivated; otherwise the marker stays.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class PowerupSpawn : MonoBehaviour 
{
	public enum SpawnTypes
	{
		Bronze,
		Silver,
		Gold
	}
	
	public SpawnTypes SpawnType;
	
	void Start () 
	{
		CheckState();	
	}
	
	private void CheckState()
	{	
		float upgradeValue = UpgradeManager.GetUpgradeValue("PowerupChance");
		
		// Bronze is 0, Silver 1 and Gold 2. An upgrade value of 1 spawns at Bronze and Silver
		// markers but not Gold.
		if( (int)SpawnType <= upgradeValue)
		{
			SpawnPowerup();
			gameObject.SetActive(false);
		}
	}
	
	private void SpawnPowerup()
	{
		GameObject pickup = PowerUpSpawner.GetPowerupByWeight();
		
		Transform clone = PathologicalGames.PoolManager.Pools["All"].Spawn(pickup.name, transform.position, Quaternion.identity);
		
		// The spawned instance is renamed to the prefab's name.
		clone.name = pickup.name;
	}
}
