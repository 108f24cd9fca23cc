/*
 * Star power-up. While active it makes the character invulnerable and plays a looping secondary
 * sound. Each enable starts a timer whose length comes from the "Star" upgrade value. When the
 * timer runs out, Elapsed removes the invulnerability and stops the sound before handing off to
 * the base class.
 */
using UnityEngine;
using System.Collections;

public class Star : PowerUp
{
	public AudioClip SoundEffect;
	private CharacterAudio characterAudio;
	private const string DurationId = "Star";
		
	private void Awake()
	{
		// The cached CharacterAudio is expected on this same object and is used in both Init and
		// Elapsed.
		characterAudio = GetComponent<CharacterAudio>();
	}
	
	private void OnEnable()
	{
		Init();
	}

	protected override void Init()
	{
		GetComponent<State>().AddState(State.States.Invulnerable);
		// Started by name, so it can also be stopped by name.
		StartCoroutine("StopTimer");
		characterAudio.PlaySecondary(SoundEffect, true);
		
		base.Init();
	}

	public override float GetDuration()
	{
		return UpgradeManager.GetUpgradeValue(DurationId);
	}

	protected override System.Collections.IEnumerator StopTimer()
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
		// Invulnerable is a flag, so removing it leaves other flags on the State intact.
		GetComponent<State>().RemoveState(State.States.Invulnerable);	
		characterAudio.Stop(SoundEffect);
		
		base.Elapsed();
	}
}
