/*
 * Drives a 2D character through its Rigidbody2D. Callers set MoveDirection and may call
 * TriggerJump. Each physics step probes for ground, brakes horizontally when idle, pushes the body
 * and clamps its speed. Update separately parents the character to a ground object tagged
 * "MovingPlatform" and unparents it when it leaves. The state properties are all derived from the
 * ground probe and the vertical velocity.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class CharacterController2D : MonoBehaviour
{		
	public delegate void CharacterEventHandler();
	/// <summary>
	/// Raised only on the step where the probe first finds ground after having found none.
	/// </summary>
	public event CharacterEventHandler OnLanded;	

	public LayerMask GroundCollisionLayers;
	public Vector2 MoveDirection;
	
	public float Speed = 100.0f;
	public float MaxVelocity = 2.0f;
	public float MaxFallSpeed = 2.0f;
	public float JumpPower = 1.0f;
	
	/// <summary>
	/// Holds the ground object found by the last probe, or null. IsGrounded and the platform check
	/// both read it.
	/// </summary>
	private GameObject groundCollision;
	private const float GroundColliderRadius = 0.08f;
		
	private Vector2 temp;
	
	public bool IsGrounded
	{
		get { return groundCollision != null; }
	}
	
	public bool IsJumping
	{
		get { return (rigidbody2D.velocity.y > 0.0f) && !IsGrounded; }
	}
	
	public bool IsFalling
	{
		get { return (rigidbody2D.velocity.y < 0.0f) && !IsGrounded; }
	}
	
	public bool IsStanding
	{
		// Standing and moving both exclude rising and falling. Moving just means a nonzero
		// MoveDirection while on ground or at rest vertically.
		get { return (MoveDirection == Vector2.zero) && !IsJumping && !IsFalling; }
	}
	
	public bool IsMoving
	{
		get { return (MoveDirection != Vector2.zero) && !IsJumping && !IsFalling; }	
	}

	public bool IsOnPlatform { get; private set; }

	private void Start()
	{
		MoveDirection = Vector2.zero;
	}

	private void Update()
	{
		CheckForMovingPlatform();
	}
	
	private void FixedUpdate()
	{
		// The probe runs first so that IsStanding and the landing event use this step's ground
		// state.
		CheckGroundCollision();
		
		if(IsStanding)
		{
			ApplyStopForce();
		}
		
		Move();
	}
	
	private void Move()
	{		
		// The movement force is scaled so that one step changes velocity by MoveDirection*Speed.
		// With mass 1, Speed 100 and a 0.02 s step, this is a force of 5000, a change of 100,
		// which the next lines clamp.
		rigidbody2D.AddForce(ApplyForceMode(MoveDirection * Speed, ForceMode.VelocityChange));
		
		float velocityX = Mathf.Clamp(rigidbody2D.velocity.x, -MaxVelocity, MaxVelocity);	
		// Only downward speed is limited, because the upper bound is the current value. A
		// y-velocity of -5 with MaxFallSpeed 2 becomes -2, while +4 stays +4.
		float velocityY = Mathf.Clamp(rigidbody2D.velocity.y, -MaxFallSpeed, rigidbody2D.velocity.y);
		
		temp.Set(velocityX, velocityY);
		rigidbody2D.velocity = temp;
	}
	
	private void ApplyStopForce()
	{
		Vector2 stopForce = -rigidbody2D.velocity;
		// Vertical velocity is left alone, so gravity and jumps are not braked.
		stopForce.y = 0;
		
		rigidbody2D.AddForce(stopForce);
	}
	
	private void CheckGroundCollision()
	{	
		// No probe runs while rising, so passing up through ground layers neither lands the
		// character nor fires OnLanded.
		if(!IsJumping)
		{
			Collider2D coll = Physics2D.OverlapCircle(transform.position, GroundColliderRadius, GroundCollisionLayers);
				
			// Trigger colliders don't count as ground.
			if(coll != null && !coll.isTrigger)
			{
				if( (groundCollision == null) && (OnLanded != null) ) // Landed;
				{	 
					OnLanded();
				}
	
				groundCollision = coll.gameObject;
			}
			else
			{
				groundCollision = null;
			}
		}
	}
	
	public void TriggerJump()
	{
		// Applied as a plain force for one call, so jump height depends on mass and the step
		// length.
		rigidbody2D.AddForce(Vector2.up * JumpPower);
	}
	
	/// <summary>
	/// Converts a force in the given ForceMode into the equivalent force for AddForce's default
	/// mode over one fixed step.
	/// </summary>
	private Vector2 ApplyForceMode(Vector2 force, ForceMode forceMode)
	{
		switch(forceMode)
		{
			case(ForceMode.Force):
			{
				return force;
			}
			
			case(ForceMode.Impulse):
			{
				return force / Time.fixedDeltaTime;				
			}
			
			case(ForceMode.Acceleration):
			{
				return force * rigidbody2D.mass;		
			}
			
			case(ForceMode.VelocityChange):
			{
				return force * rigidbody2D.mass / Time.fixedDeltaTime;
			}
			
			default:
			{
				return force;
			}
		}
	}

	private void CheckForMovingPlatform()
	{
		// The character is reparented so that it rides along with the platform's transform.
		if(IsGrounded && groundCollision.tag == "MovingPlatform")
		{
			IsOnPlatform = true;
			transform.parent = groundCollision.transform;
		}
		else if(IsOnPlatform)
		{
			// Unparents once the character leaves the platform, in the air or onto other ground.
			transform.parent = null;
			IsOnPlatform = false;	
		}
	}
}
