/*
 * Drives the player character: reads directional and jump input through TouchManager, moves the
 * CharacterController2D, plays sound effects looked up by clip name, and handles traps, coins and
 * power-up pickups reported by collisions and triggers. Damage lowers Lifes and gives one second
 * of the Invulnerable state, during which trap hits are ignored. Start caches every component and
 * loads the sound table, so input and collisions depend on it having run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player : MonoBehaviour
{
	/// <summary>
	/// Seconds for WaitForSeconds, which uses scaled time, so a pause stretches the protection.
	/// </summary>
	private const int ProtectionDuration = 1;
	private const string SoundEffectsPath = "Audio/SoundEffects/Player/";

	public GameObject PowerupPickupEffect;
	public Animation HitEffect;
	public Animator Dust;

	private CharacterController2D characterController;
	private State playerState;
	private new Animation animation;
	private PowerUpManager powerUpManger;
	private CharacterAudio characterAudio;
	private Boost boost;
	private IgnoreCollision ignoreCollision;
	/// <summary>
	/// Keyed by clip asset name; looking up a name that was not loaded throws KeyNotFoundException.
	/// </summary>
	private Dictionary<string, AudioClip> soundEffects = new Dictionary<string, AudioClip>();

	private Vector3 tempRotation = Vector3.zero;

	private int maxLifes;
	public bool IsWarping { get; set; }
	public int MaxLifes { get { return maxLifes; } private set { maxLifes = value; } }
	
	private int lifes;
	public int Lifes { get { return lifes; } private set { lifes = value; } }

	public bool IsVulnerable { get { return !(playerState.Current == State.States.Invulnerable); } }
	public bool IsControllable { get; private set; }

	// Use this for initialization
	void Start()
	{
		characterController = GetComponent<CharacterController2D>();
		playerState = GetComponent<State>();
		animation = GetComponent<Animation>();
		powerUpManger = GetComponent<PowerUpManager>();
		characterAudio = GetComponent<CharacterAudio>();
		boost = GetComponent<Boost>();
		ignoreCollision = GetComponent<IgnoreCollision>();

		LoadSoundEffects();		
		RegisterPowerupButtons();
	
		characterController.OnLanded += OnPlayerGrounded;

		MaxLifes = GetMaxLifes();
		ResetLifes();

		IsControllable = true;
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		AddDamageOnTrap(other.gameObject);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		AddDamageOnTrap(other.gameObject);

		TryToCollectCoin(other);
		TryToCollectPowerup(other);
	}

	private int GetMaxLifes()
	{
		// The upgrade value is truncated to an int, e.g. 3.0 gives 3 lifes, or 4 when
		// DevDealBought is set.
		int lifes = (int)UpgradeManager.GetUpgradeValue(UpgradeManager.UpgradeIds.Heart);
		if (GameDataManager.GameData.DevDealBought)
		{
			lifes++;
		}
		return lifes;
	}

	private void RegisterPowerupButtons()
	{
		// Needs PowerUpManager.Start to have filled SlotButtons already.
		foreach (TouchButton button in powerUpManger.SlotButtons)
		{
			button.OnTouchDown += OnPowerupButton;
		}
	}

	private void OnPowerupButton(GameObject sender, Touch touch)
	{
		if (IsControllable && !boost.IsBoosting)
		{
			powerUpManger.ActivatePowerup(sender);
		}
	}

	private void TryToCollectCoin(Collider2D other)
	{
		if (other.tag == "Coin")
		{
			other.GetComponent<Coin>().Collect();
			
			characterAudio.PlayOnce(soundEffects["Coin_Collected_2D"]);
		}
	}

	private void TryToCollectPowerup(Collider2D other)
	{
		if (other.tag == "PowerUp")
		{
			// With a free slot the pickup is despawned and an effect is spawned; with a full bar
			// the pickup stays, and AddPowerUp instead plays the bar's animation.
			if (!powerUpManger.IsFull)
			{
				characterAudio.PlayOnce(soundEffects["Powerup_Collected_2D"]);

				PathologicalGames.PoolManager.Pools["All"].
					Spawn(PowerupPickupEffect.name, other.transform.position, Quaternion.identity);
				
				PathologicalGames.PoolManager.Pools["All"].Despawn(other.transform);
			}
			
			powerUpManger.AddPowerUp(other.gameObject);
		}
	}

	private void AddDamageOnTrap(GameObject other)
	{
		// Collisions and triggers both land here; the vulnerability check stops a second hit
		// during the protection window.
		if (other.tag == "Trap" &&
		    IsVulnerable)
		{
			GetDamage(other);
		}
	}

	private void GetDamage(GameObject other)
	{
		// Not clamped, so Lifes can reach zero or go below.
		Lifes--;

		characterAudio.PlayOnce(soundEffects["Player_Hit_2D"]);
		HitEffect.Play();
		StartCoroutine(ProtectionOverTime());
		EventBus.Push(EventBus.EventTypes.PlayerGotDamage, other.transform.name);
	}

	private void OnPlayerGrounded()
	{
		// The landing sound and dust play only while control is taken away.
		if (!IsControllable)
		{
			characterAudio.PlayPrimary(soundEffects["Land_2D"], 2, false);

			PathologicalGames.PoolManager.Pools["All"].
				Spawn(Dust.name, transform.position, Quaternion.identity);
		}
	}

	private IEnumerator ProtectionOverTime()
	{
		playerState.AddState(State.States.Invulnerable);

		yield return new WaitForSeconds(ProtectionDuration);

		playerState.RemoveState(State.States.Invulnerable);
	}

	public void Jump()
	{
		characterController.TriggerJump();
		characterAudio.PlayPrimary(soundEffects["Jump_2D"], 2, false);
	}

	public void Die()
	{
		characterController.TriggerJump();
	}

	public void SetKinematic(bool state)
	{
		rigidbody2D.isKinematic = state;
	}

	public void SetControllable(bool state)
	{
		IsControllable = state;
	}

	private void MoveLeft()
	{
		// A Y rotation of 180 faces the character left; SetViewingDirection does nothing while the
		// game is paused.
		SetViewingDirection(180);
		characterController.MoveDirection = -Vector2.right;
		if (powerUpManger.CurrentPowerupState == PowerUpManager.PowerUpState.Idle &&
			!characterController.IsJumping && !characterController.IsFalling)
		{
			// The running loop plays only on the ground and while no power-up is active.
			characterAudio.PlayPrimary(soundEffects["Run_2D"], 1, true);
		}
	}

	private void MoveRight()
	{
		SetViewingDirection(0);
		characterController.MoveDirection = Vector2.right;
		if (powerUpManger.CurrentPowerupState == PowerUpManager.PowerUpState.Idle &&
			!characterController.IsJumping && !characterController.IsFalling)
		{
			characterAudio.PlayPrimary(soundEffects["Run_2D"], 1, true);
		}
	}

	private void StopMovement()
	{
		// Stops the run sound only if the character was moving.
		if (characterController.MoveDirection.x != 0f)
		{
			characterAudio.Stop(soundEffects["Run_2D"]);
		}
		characterController.MoveDirection = Vector2.zero;
	}

	private void SetViewingDirection(int yRotation)
	{
		if (GameManager.GameState == GameManager.GameStates.Running)
		{
			tempRotation = transform.rotation.eulerAngles;
			tempRotation.y = yRotation;
			transform.eulerAngles = tempRotation;
		}
	}

	private void LoadSoundEffects()
	{
		AudioClip[] clips = Resources.LoadAll<AudioClip>(SoundEffectsPath);
		foreach (AudioClip clip in clips)
		{
			// Dictionary.Add throws if two clips share a name.
			soundEffects.Add(clip.name, clip);
		}
	}

	private void CheckTouchInput()
	{
		// Left is checked first, so it wins when both buttons are held; without control the
		// character always falls through to StopMovement.
		if ((TouchManager.GetTouch(TouchManager.TouchTypes.Hold, "Button_Left") ||
		     TouchManager.GetTouch(TouchManager.TouchTypes.Move, "Button_Left")) &&
		    IsControllable)
		{
			MoveLeft();
		}
		else if ((TouchManager.GetTouch(TouchManager.TouchTypes.Hold, "Button_Right") ||
		          TouchManager.GetTouch(TouchManager.TouchTypes.Move, "Button_Right")) &&
		         IsControllable)
		{
			MoveRight();
		}
		else
		{
			StopMovement();
		}

		// Jumping is allowed only from the ground; the on-spot event follows when there was no
		// horizontal movement this frame.
		if (TouchManager.GetTouch(TouchManager.TouchTypes.TouchDown, "Button_Jump") &&
		    IsControllable &&
		    !characterController.IsJumping && !characterController.IsFalling)
		{
			EventBus.Push(EventBus.EventTypes.PlayerJumped);
			Jump();

			if (characterController.MoveDirection.x == 0f)
			{
				EventBus.Push(EventBus.EventTypes.PlayerJumpedOnSpot);
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Keyboard input is pushed into TouchManager before CheckTouchInput queries it.
		DebugInput();
		CheckTouchInput();
	}

	private void DebugInput()
	{
		// D takes priority over A.
		if (Input.GetKey(KeyCode.D))
		{
			TouchManager.Push(TouchManager.TouchTypes.Hold, "Button_Right");
		}
		else if (Input.GetKey(KeyCode.A))
		{
			TouchManager.Push(TouchManager.TouchTypes.Hold, "Button_Left");
		}

		if (Input.GetKeyDown(KeyCode.Space))
		{
			TouchManager.Push(TouchManager.TouchTypes.TouchDown, "Button_Jump");
		}
	}

	public void AddLifes(int amount)
	{
		// Not capped at MaxLifes.
		Lifes += amount;
	}

	public void ResetLifes()
	{
		Lifes = MaxLifes;
	}
}
