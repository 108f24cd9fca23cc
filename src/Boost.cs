/*
 * Applies a timed upward push to the character. StartBoost turns on layer collision ignoring,
 * marks the character Invulnerable, starts a looping sound and spawns a pooled effect parented to
 * the character. FixedUpdate then pushes upward while isBoosting is set. StopBoost reverses each
 * of those steps, so the two calls are meant to come in pairs.
 */
using UnityEngine;

public class Boost : MonoBehaviour {

	public AudioClip SoundEffect;
	public GameObject EffectPrefab;
	
	private const float Acceleration = 3f;
	private float maxSpeed = 4f;

	private BoxCollider2D boxCollider;
	private CharacterController2D cc;
	private CharacterAudio characterAudio;
	private IgnoreCollision ignoreCollision;
	private float tempGravityScale;

	private Vector2 velocity;
	private bool isBoosting;
	private Transform currentEffect;

	void Awake() {
		GetReferences();
	}

	public bool IsBoosting {
		get { return isBoosting; }
	}

	public void StartBoost() {
		ignoreCollision.IgnoreCollisionWithLayers(true);
		// Despite its name, this is a constant force of 3 units up that is added on every physics
		// step.
		velocity = Vector2.up * Acceleration;
		GetComponent<State>().AddState(State.States.Invulnerable);
		characterAudio.PlayPrimary(SoundEffect, 3, true);
		// The effect is parented to the character so it follows the boost; StopBoost despawns it
		// from the same pool.
		currentEffect = PathologicalGames.PoolManager.Pools["All"].Spawn(EffectPrefab.name, transform.position, Quaternion.identity, transform);
		isBoosting = true;
	}

	public void StopBoost() {
		characterAudio.Stop(SoundEffect);
		ignoreCollision.IgnoreCollisionWithLayers(false);
		GetComponent<State>().RemoveState(State.States.Invulnerable);
		PathologicalGames.PoolManager.Pools["All"].Despawn(currentEffect);
		isBoosting = false;
	}

	void FixedUpdate() {
		if (isBoosting) {
			Move();
		}
	}

	private void GetReferences() {
		boxCollider = gameObject.GetComponent<BoxCollider2D>();
		cc = GetComponent<CharacterController2D>();
		characterAudio = GetComponent<CharacterAudio>();
		ignoreCollision = GetComponent<IgnoreCollision>();
	}

	private void Move() {
		rigidbody2D.AddForce(velocity);
		// Only vertical speed is capped, at plus or minus 4. Horizontal velocity is kept as is.
		float yVelocity = Mathf.Clamp(rigidbody2D.velocity.y, -maxSpeed, maxSpeed);
		rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, yVelocity);
	}
}
