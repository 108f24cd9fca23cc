using UnityEngine;

/// <summary>
/// While enabled, spawns its projectile from the "Level" pool every Interval seconds.
/// </summary>
public class ProjectileSpawn : MonoBehaviour
{
	public GameObject ProjectilePrefab;
	public float Interval = 2.0f;

	private float timer;

	private void Update()
	{
		timer += Time.deltaTime;
		if (timer >= Interval)
		{
			timer -= Interval;
			PathologicalGames.PoolManager.Pools["Level"].Spawn(ProjectilePrefab.name, transform.position, Quaternion.identity);
		}
	}
}
