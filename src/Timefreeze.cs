/*
 * Timefreeze power-up. On enable it freezes the scene and starts a timer of "Timefreeze" seconds.
 * Freezing stops Animation and Animator playback on objects not tagged "GUI", stops projectiles,
 * disables projectile spawners, pauses every AudioSource and deactivates scalers. Elapsed reverses
 * this and stops the power-up's sound. Objects are found separately when freezing and when
 * unfreezing, so objects created during the freeze are not frozen but are still reset when it
 * ends.
 */
using UnityEngine;
using System.Collections;

public class Timefreeze : PowerUp 
{
	private const string DurationId = "Timefreeze";
	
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
		FreezeObjects();
		AddOnScreenEffects();
		AddParticleEffects();
		
		// This plays after the audio sources are paused, so the power-up's own sound is not paused
		// with them.
		characterAudio.PlaySecondary(SoundEffect, true);
	}
	
	private void FreezeObjects()
	{		
		Animation[] animations = FindObjectsOfType(typeof(Animation)) as Animation[];	
		Projectile[] projectiles = FindObjectsOfType(typeof(Projectile)) as Projectile[];
		ProjectileSpawn[] projectileSpawns = FindObjectsOfType(typeof(ProjectileSpawn)) as ProjectileSpawn[];
		Animator[] animators = FindObjectsOfType(typeof(Animator)) as Animator[];
		
		AudioSource[] sounds = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		Scaler[] scalers = FindObjectsOfType(typeof(Scaler)) as Scaler[];
		
		foreach(Animation anim in animations)
		{
			// Objects tagged "GUI" keep animating, so menus stay live during the freeze.
			if(anim.tag != "GUI")
			{
				// Only the state of the default clip is slowed; other states on the same Animation
				// are untouched.
				string clipName = anim.animation.clip.name;
				anim.animation[clipName].speed = 0.0f;
			}
		}
		
		foreach(Projectile projectile in projectiles)
		{
			projectile.StopMotion();
		}
		
		foreach(ProjectileSpawn projectileSpawn in projectileSpawns)
		{
			projectileSpawn.enabled = false;
		}
		
		foreach(Animator anim in animators)
		{
			if(anim.tag != "GUI")
			{
				anim.speed = 0.0f;
			}
		}
		
		foreach(AudioSource sound in sounds)
		{
			sound.Pause();
		}
			
		foreach(Scaler scaler in scalers)
		{
			scaler.IsActive = false;
		}
	}
	
	private void UnfreezeObjects()
	{
		Animation[] animations = FindObjectsOfType(typeof(Animation)) as Animation[];	
		Projectile[] projectiles = FindObjectsOfType(typeof(Projectile)) as Projectile[];
		ProjectileSpawn[] projectileSpawns = FindObjectsOfType(typeof(ProjectileSpawn)) as ProjectileSpawn[];
		Animator[] animators = FindObjectsOfType(typeof(Animator)) as Animator[];
		
		AudioSource[] sounds = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		Scaler[] scalers = FindObjectsOfType(typeof(Scaler)) as Scaler[];
		
		foreach(Animation anim in animations)
		{
			if(anim.tag != "GUI")
			{
				string clipName = anim.animation.clip.name;
				// Speed is reset to 1, not to whatever it was before the freeze.
				anim.animation[clipName].speed = 1.0f;
			}
		}
		
		foreach(Projectile projectile in projectiles)
		{
			projectile.ResumeMotion();
		}
		
		foreach(ProjectileSpawn projectileSpawn in projectileSpawns)
		{
			projectileSpawn.enabled = true;
		}
		
		foreach(Animator anim in animators)
		{
			if(anim.tag != "GUI")
			{
				anim.speed = 1.0f;
			}
		}
		
		foreach(AudioSource sound in sounds)
		{
			// Resumes only the sources the freeze paused, from where they stopped.
			sound.UnPause();
		}
		
		foreach(Scaler scaler in scalers)
		{
			scaler.IsActive = true;
		}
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
		UnfreezeObjects();
	
		characterAudio.Stop(SoundEffect);
		base.Elapsed();
	}
}
