/*
 * Teleport power-up. While active it hides the in-game UI and listens to TouchManager's touch
 * events. After the touch in progress at activation has ended, each new touch on a point free of
 * colliders moves the character there, if the point is within 30 units. Particle effects mark both
 * ends. The power-up expires after the "Teleport" upgrade value in seconds. Elapsed and OnDisable
 * both unsubscribe and show the UI again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(CharacterController2D))]
public class Teleport : PowerUp
{	
	public delegate void TeleportEventHandler();
	public TeleportEventHandler OnTeleport;
	
	private const string TeleportTime = "Teleport";
	private const string UserInterfaceName = "UI";
	
	public AudioClip SoundEffectStart;
	public AudioClip SoundEffectEnd;
	
	private CharacterAudio characterAudio;
	
	/// <summary>
	/// Stays false until a touch ends, so the touch that picked up the power-up can't teleport at
	/// once.
	/// </summary>
	private bool isReady;
	private float range = 10.0f;
	
	private void Awake()
	{
		characterAudio = GetComponent<CharacterAudio>();
	}
	
	private void OnEnable()
	{
		Init();
	}

	private void OnDisable()
	{
		TouchManager.OnTouch -= OnTouch;
		IngameMenuManager.Instance.ShowUI(true);
	}

	protected override void Init()
	{
		isReady = false;
		StartCoroutine("StopTimer");

		IngameMenuManager.Instance.ShowUI(false);
		TouchManager.OnTouch += OnTouch;
		
		AddOnScreenEffects();
	}
	
	private void OnTouch(TouchPhase touchPhase, Vector2 touchPosition)
	{
		if(isReady)
		{
			if(touchPhase == TouchPhase.Began)
			{
				// The screen point is converted to world space, and z is set to the character's
				// depth so the overlap test and the move stay on its plane.
				Vector3 target = Camera.main.ScreenToWorldPoint(touchPosition);	
				target.z = transform.position.z;
			
				Collider2D coll = Physics2D.OverlapPoint(target);
				
				// Points inside any collider are refused, so the character never lands inside
				// geometry.
				if(coll == null)
				{				
					TeleportToPosition(target);
				}	
			}
		}
		else if(touchPhase == TouchPhase.Ended)
		{
			isReady = true;
		}
	}
	
	private void TeleportToPosition(Vector3 targetPosition)
	{
		// Distance is measured in x and y only. A target 25 units away is accepted, and one 35
		// units away is ignored.
		if(Vector2.Distance(transform.position, targetPosition) < 30)
		{
			// Effect 0 is left at the departure point and effect 1 at the arrival point. Both are
			// added to the inherited effects list.
			Transform spawn = PathologicalGames.PoolManager.Pools["Level"].Spawn(particleEffectPrefabs[0].name, transform.position, Quaternion.identity);
			effects.Add(spawn);
			
			characterAudio.PlayOnce(SoundEffectEnd);
			transform.position = targetPosition;
					
			Transform spawn1 = PathologicalGames.PoolManager.Pools["Level"].Spawn(particleEffectPrefabs[1].name, transform.position, Quaternion.identity);
			effects.Add(spawn1);
			
			if(OnTeleport != null)
			{
				OnTeleport();
			}
		}
	}
	
	private void Update()
	{
		// A mouse fallback for the Windows editor, used only when there are no real touches.
		if(Application.platform == RuntimePlatform.WindowsEditor)
		{
			if(Input.touchCount == 0)
			{
				CheckMouseInput();
			}
		}
	}
	
	private void CheckMouseInput()
	{
		if(Input.GetMouseButtonDown(0))
		{
			// Clicks in the bottom 70 pixels of the screen are ignored.
			if(Input.mousePosition.y > 70)
			{
				OnTouch(TouchPhase.Began, Input.mousePosition);
			}
		}
	}

	public override float GetDuration()
	{
		return UpgradeManager.GetUpgradeValue(TeleportTime);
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
		// Removing the handler when it is not subscribed does nothing, so this can safely run
		// alongside OnDisable.
		TouchManager.OnTouch -= OnTouch;
		
		IngameMenuManager.Instance.ShowUI(true);
		
		base.Elapsed();
	}
} 
