using System.Collections;
using UnityEngine;

/// <summary>
/// Defines the behaviour if animations gets interrupted.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(Animation))]
public class AnimationBehaviour : MonoBehaviour
{
    /// <summary>
    /// The behaviour the animation should perform, when the animation collides.
    /// </summary>
    public CollisionBehaviours OnCollision;

    SpriteRenderer spriteRenderer;
    ParticleSystem particleSystem;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        particleSystem = GetComponent<ParticleSystem>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (OnCollision == CollisionBehaviours.RewindImmediate)
        {
            animation.Rewind();
        }
        else if (OnCollision == CollisionBehaviours.Rewind)
        {
            AnimationClip clip = animation.clip;
            // Keeps only the time into the current loop. For example, 2.3 s of a 2 s clip gives
            // 0.3, so the wait is clip.length minus 0.3.
            float time = animation[clip.name].time % clip.length;
            float remainingTime = clip.length - time;
            StopRendering();
            // Disabling the collider during the wait stops repeat triggers. Rendering and the
            // collider come back once the remaining time has passed.
            collider2D.enabled = false;
            animation.Stop();
            StartCoroutine(WaitForSeconds(remainingTime));
        }
    }

    IEnumerator WaitForSeconds(float time)
    {
        yield return new WaitForSeconds(time);
        StartRendering();
        collider2D.enabled = true;
        animation.Play();
    }

    /// <summary>
    /// A SpriteRenderer takes priority. The particle system is used only if there is no
    /// SpriteRenderer.
    /// </summary>
    void StopRendering()
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.enabled = false;
        }
        else if (particleSystem != null)
        {
            particleSystem.Stop();
        }
    }

    void StartRendering()
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.enabled = true;
        }
        else if (particleSystem != null)
        {
            particleSystem.Play();
        }
    }

    /// <summary>
    /// Contains all behaviours for collision during an animation is played.
    /// </summary>
    public enum CollisionBehaviours
    {
        None, RewindImmediate, Rewind
    }
}
