/*
 * A power-up that, while enabled, pulls every collider tagged "Coin" within a 3-unit circle toward
 * the character each physics step and plays a looping sound on a secondary channel. Enabling it
 * runs Init and starts a coroutine that waits for the upgrade-based duration, after which Elapsed
 * stops the sound and hands off to the base class.
 */
using UnityEngine;
using System;
using System.Collections;

public class CoinMagnet : PowerUp
{
	private const string DurationId = UpgradeManager.UpgradeIds.CoinMagnet;
	private const float Radius = 3f;
	private const int Attraction = 4;

	public AudioClip SoundEffect;

	private CharacterAudio characterAudio;

	private void Awake()
	{
		characterAudio = GetComponent<CharacterAudio>();
	}

	private void OnEnable()
	{
		Init();
		StartCoroutine("StopTimer");
	}

	protected override void Init()
	{
		characterAudio.PlaySecondary(SoundEffect, true);
		
		base.Init();
	}

	private void FixedUpdate()
	{
		AttractCoins();
	}

	private void AttractCoins()
	{
		Collider2D[] coins = Physics2D.OverlapCircleAll(transform.position, Radius);
		foreach (Collider2D coin in coins)
		{
			if (coin.tag == "Coin")
			{	
				Vector3 dir = transform.position - coin.transform.position;
				dir.Normalize();
				// Coins move Attraction units per second toward the centre, e.g. 4 × 0.02 s fixed
				// step = 0.08 units per FixedUpdate.
				coin.transform.Translate(dir * Attraction * Time.fixedDeltaTime);
			}
		}
	}

	public override float GetDuration()
	{
		return UpgradeManager.GetUpgradeValue(DurationId);
	}

	protected override IEnumerator StopTimer()
	{
		float duration = GetDuration();

		yield return new WaitForSeconds(duration);

		TimerExpired();
	}

	private void TimerExpired()
	{
		Elapsed();
	}

	protected override void Elapsed()
	{
		characterAudio.Stop(SoundEffect);

		base.Elapsed();
	}
}
