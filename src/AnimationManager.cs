/*
 * Drives the character's Spine skeleton from gameplay state through a small state machine. Each
 * frame, CheckConditions looks at the current state together with the controller, player, powerup
 * and boost flags and picks NextAnimationState, UpdateAnimation starts the matching clip when that
 * differs from CurrentAnimationState, and the Spine state is then advanced by the frame time.
 * Other code can also request a state through PlayAnimation, which is applied on the next Update
 * unless CheckConditions overwrites it first. The skeleton is advanced here rather than left to
 * run on its own.
 */
using UnityEngine;

public class AnimationManager : MonoBehaviour {

	public enum AnimationStates  {
		Idle,
		Running,
		Jumping,
		Falling,
		Landing,
		Superman,
		Teleport,
		Die,
		Boost
	}

	/// <summary>
	/// State whose clip is playing; it is only reassigned in UpdateAnimation, at the moment the
	/// clip for the new state is started.
	/// </summary>
	public AnimationStates CurrentAnimationState;

	private CharacterController2D characterController;
	private PowerUpManager powerupManager;
	private Player player;
	private Boost boost;
	private SkeletonAnimation skeletonAnimation;
	private Spine.AnimationState stateData;
	private string currentAnimation;
	/// <summary>
	/// Requested state, written by CheckConditions, PlayAnimation or the teleport callback and
	/// applied by UpdateAnimation.
	/// </summary>
	private AnimationManager.AnimationStates NextAnimationState;

	void Start() {
		Init();
	}

	void Update() {
		Animate();
		// Advanced after Animate so that a clip started this frame is already posed on this
		// frame's update.
		stateData.Update(Time.deltaTime);
	}

	public void PlayAnimation(AnimationStates animationState) {
		NextAnimationState = animationState;
	}

	private void TriggerAnimation(string animationName, bool loop) {
		// Names a different state maps to can match; keeping the same name stops the clip that is
		// already playing from restarting.
		if (animationName != currentAnimation) {
			currentAnimation = animationName;
			stateData.SetAnimation(0, animationName, loop);
		}
	}

	private void Init() {
		characterController = GetComponent<CharacterController2D>();
		powerupManager = GetComponent<PowerUpManager>();
		player = GetComponent<Player>();
		boost = GetComponent<Boost>();
		skeletonAnimation = GetComponent<SkeletonAnimation>();
		stateData = skeletonAnimation.state;
		currentAnimation = skeletonAnimation.AnimationName;
	}

	private void Animate() {
		CheckConditions();
		UpdateAnimation();
	}

	private void UpdateAnimation() {
		// A transition happens only on change, so leaving NextAnimationState unchanged keeps the
		// current clip running.
		if (CurrentAnimationState != NextAnimationState) {
			CurrentAnimationState = NextAnimationState;
			switch (NextAnimationState) {
				case AnimationStates.Idle:
					TriggerAnimation("Idle", true);
					break;
				case AnimationStates.Running:
					TriggerAnimation("Run_cycle", true);
					break;
				case AnimationStates.Jumping:
					TriggerAnimation("Jump_takeoff", false);
					break;
				case AnimationStates.Falling:
					TriggerAnimation("Jump_fly", false);
					break;
				case AnimationStates.Landing:
					TriggerAnimation("Jump_landing", false);
					break;
				case AnimationStates.Superman:
					// Queues takeoff, then a looping fly, then the burn-out clip, using the
					// powerup's duration minus the burn-out length as the delay for the last clip.
					// For example, a 5 second powerup and a 1.2 second burn-out clip give a delay
					// of 3.8.
					float takeoffAnimationLength = GetAnimationLength("RockTED_boostoverfall");
					float endTimeBeforeBurntOut = powerupManager.CurrentActivePowerup.GetDuration() - takeoffAnimationLength;
					TriggerAnimation("RockTED_takeoff", false);
					// These queue calls run even when TriggerAnimation skipped the takeoff because
					// it was already current.
					stateData.AddAnimation(0, "RockTED_fly", true, 0);
					stateData.AddAnimation(0, "RockTED_boostoverfall", false, endTimeBeforeBurntOut);
					break;
				case AnimationStates.Teleport:
					TriggerAnimation("Teleport_spawnandfall", false);
					break;
				case AnimationStates.Die:
					TriggerAnimation("Die", false);
					break;
				case AnimationStates.Boost:
					TriggerAnimation("Revive", false);
					break;
			}
		}
	}

	private void CheckConditions() {
		// Dying has the highest priority in most states. An active powerup comes next, checked
		// through SetPowerupState, and movement flags come last; within each state the first
		// matching flag wins.
		switch (CurrentAnimationState) {
			case AnimationStates.Idle:
				if (!player.IsControllable) {
					NextAnimationState = AnimationStates.Die;
				} else if (!SetPowerupState()) {
					if (characterController.IsJumping) {
						NextAnimationState = AnimationStates.Jumping;
					} else if (characterController.IsMoving) {
						NextAnimationState = AnimationStates.Running;
					}
				}
				break;
			case AnimationStates.Running:
				if (!player.IsControllable) {
					NextAnimationState = AnimationStates.Die;
				} else if (!SetPowerupState()) {
					if (characterController.IsJumping) {
						NextAnimationState = AnimationStates.Jumping;
					} else if (characterController.IsFalling) {
						NextAnimationState = AnimationStates.Falling;
					} else if (characterController.IsStanding) {
						NextAnimationState = AnimationStates.Idle;
					}
				}
				break;
			case AnimationStates.Jumping:
				if (!player.IsControllable) {
					NextAnimationState = AnimationStates.Die;
				} else if (!SetPowerupState()) {
					if (characterController.IsFalling) {
						NextAnimationState = AnimationStates.Falling;
					} else if (characterController.IsMoving) {
						NextAnimationState = AnimationStates.Running;
					}
				}
				break;
			case AnimationStates.Superman:
				// Superman ends only when the powerup manager goes back to Idle, and it then leads
				// to Falling or Landing depending on whether the character is still airborne.
				if (powerupManager.CurrentPowerupState == PowerUpManager.PowerUpState.Idle) {
					if (characterController.IsFalling) {
						NextAnimationState = AnimationStates.Falling;
					} else {
						NextAnimationState = AnimationStates.Landing;
					}
				}
				break;
			case AnimationStates.Teleport:
				if (!player.IsControllable) {
					NextAnimationState = AnimationStates.Die;
				} else if (characterController.IsFalling) {
					NextAnimationState = AnimationStates.Falling;
				} else if (characterController.IsStanding) {
					NextAnimationState = AnimationStates.Idle;
				}
				break;
			case AnimationStates.Falling:
				if (!player.IsControllable) {
					NextAnimationState = AnimationStates.Die;
				} else if (!characterController.IsFalling) {
					NextAnimationState = AnimationStates.Landing;
				}
				break;
			case AnimationStates.Landing:
				if (!player.IsControllable) {
					NextAnimationState = AnimationStates.Die;
				} else if (!SetPowerupState()) {
					if (characterController.IsStanding) {
						NextAnimationState = AnimationStates.Idle;
					} else if (characterController.IsMoving) {
						NextAnimationState = AnimationStates.Running;
					}
				}
				break;
			case AnimationStates.Die:
				// Regaining control after death starts the Boost clip, named "Revive".
				if (player.IsControllable) {
					NextAnimationState = AnimationStates.Boost;
				}
				break;
			case AnimationStates.Boost:
				// Stays in Boost until the boost has stopped and the character has begun to fall.
				if (!boost.IsBoosting && characterController.IsFalling) {
					NextAnimationState = AnimationStates.Falling;
				}
				break;
		}
	}

	/// <summary>
	/// Returns true when an active Superman or Teleport powerup takes over, so that the caller
	/// skips its movement transitions. Superman is requested at once. Teleport only installs a
	/// callback that requests the Teleport state when the teleport fires, and that callback is
	/// assigned again every frame the check runs while the powerup is active.
	/// </summary>
	private bool SetPowerupState() {
		if (powerupManager.CurrentPowerupState == PowerUpManager.PowerUpState.Active) {
			if (powerupManager.CurrentActivePowerup is Superman) {
				NextAnimationState = AnimationStates.Superman;
				return true;
			} else if (powerupManager.CurrentActivePowerup is Teleport) {
				Teleport teleport = powerupManager.CurrentActivePowerup as Teleport;
				teleport.OnTeleport = delegate() {
					NextAnimationState = AnimationStates.Teleport;
				};
				return true;
			}
		}
		return false;
	}

	private float GetAnimationLength(string animationName) {
		return skeletonAnimation.skeleton.Data.FindAnimation(animationName).Duration;
	}
}
