/*
 * Superman power-up. While active it pushes the character steadily upward, turns off collisions
 * with the layers set in IgnoreCollision, and makes the character invulnerable. A looping sound
 * plays throughout. Each enable runs Init and starts a timer of "SupermanDuration" seconds. On
 * expiry, Elapsed undoes these changes before handing off to the base class. The vertical speed
 * limit is read once, in Start.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(BoxCollider2D), typeof(CharacterAudio), typeof(CharacterController2D), typeof(Rigidbody2D))]
public class Superman : PowerUp
{
	private const string DurationId = "SupermanDuration";
	private const string SpeedId = "SupermanSpeed";
	
	public AudioClip SoundEffect;
	
	private BoxCollider2D boxCollider;
	private CharacterController2D cc;
	private CharacterAudio characterAudio;
	private IgnoreCollision ignoreCollision;
	
	private Vector2 velocity;
	/// <summary>
	/// Applied as a constant upward force on every physics step while the component is enabled.
	/// </summary>
	private const float Acceleration = 3.0f;
	private float maxSpeed;
		
	private void Awake()
	{
		GetReferences();
	}

	private void Start()
	{
		GetSpeed();
	}
	
	public void OnEnable()
	{
		Init();
		StartCoroutine("StopTimer");
	}
	
	protected override void Init()
	{
		// Uses the IgnoreCollision component on this object, which must be present.
		ignoreCollision.IgnoreCollisionWithLayers(true);
				
		velocity = Vector2.up * Acceleration;
		
		GetComponent<State>().AddState(State.States.Invulnerable);
	
		characterAudio.PlayPrimary(SoundEffect, 3, true);
		
		base.Init();
	}
	
	private void FixedUpdate()
	{
		Move();
	}
	
	private void GetReferences()
	{
		boxCollider = gameObject.GetComponent<BoxCollider2D>();
		cc = GetComponent<CharacterController2D>();
		characterAudio = GetComponent<CharacterAudio>();
		ignoreCollision = GetComponent<IgnoreCollision>();
	}
	
	private void Move()
	{
		rigidbody2D.AddForce(velocity);
		
		// Vertical speed is held within ±maxSpeed, and horizontal velocity is kept as it was. With
		// maxSpeed 5, a y-velocity of 7 becomes 5.
		float clampedVelocity = Mathf.Clamp(rigidbody2D.velocity.y, -maxSpeed, maxSpeed);
		rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, clampedVelocity);
	}

	public override float GetDuration()
	{
		return UpgradeManager.GetUpgradeValue(DurationId);
	}
	
	private void GetSpeed()
	{
		maxSpeed = UpgradeManager.GetUpgradeValue(SpeedId);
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
		characterAudio.Stop(SoundEffect);
		// Collisions are restored before invulnerability is removed.
		ignoreCollision.IgnoreCollisionWithLayers(false);	
	
		GetComponent<State>().RemoveState(State.States.Invulnerable);
		
		base.Elapsed();
	}
}
