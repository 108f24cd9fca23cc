using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A power-up on the player runs while enabled. StopTimer ends it after GetDuration seconds, and
/// Elapsed removes its effects, disables it and tells OnElapsed.
/// </summary>
public abstract class PowerUp : MonoBehaviour
{
	public delegate void PowerUpEventHandler();
	public PowerUpEventHandler OnElapsed;

	[SerializeField]
	protected GameObject[] particleEffectPrefabs;
	[SerializeField]
	protected GameObject[] onScreenEffectPrefabs;

	protected List<Transform> effects = new List<Transform>();

	public abstract float GetDuration();

	protected abstract IEnumerator StopTimer();

	protected virtual void Init()
	{
		AddOnScreenEffects();
		AddParticleEffects();
	}

	/// <summary>
	/// Ends the power-up before its time is up.
	/// </summary>
	public void Stop()
	{
		StopCoroutine("StopTimer");
		Elapsed();
	}

	protected virtual void Elapsed()
	{
		foreach (Transform effect in effects)
		{
			PathologicalGames.PoolManager.Pools["Level"].Despawn(effect);
		}
		effects.Clear();

		enabled = false;

		if (OnElapsed != null)
		{
			OnElapsed();
		}
	}

	/// <summary>
	/// On-screen effects follow the main camera.
	/// </summary>
	protected void AddOnScreenEffects()
	{
		Transform cameraTransform = Camera.main.transform;
		foreach (GameObject prefab in onScreenEffectPrefabs)
		{
			effects.Add(PathologicalGames.PoolManager.Pools["Level"].Spawn(prefab.name, cameraTransform.position, Quaternion.identity, cameraTransform));
		}
	}

	/// <summary>
	/// Particle effects follow the player.
	/// </summary>
	protected void AddParticleEffects()
	{
		foreach (GameObject prefab in particleEffectPrefabs)
		{
			effects.Add(PathologicalGames.PoolManager.Pools["Level"].Spawn(prefab.name, transform.position, Quaternion.identity, transform));
		}
	}
}
