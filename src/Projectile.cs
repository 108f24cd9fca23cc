using UnityEngine;

/// <summary>
/// Flies at Velocity units per second until its motion is stopped.
/// </summary>
public class Projectile : MonoBehaviour
{
	public Vector2 Velocity;

	private bool isMoving = true;

	public void StopMotion()
	{
		isMoving = false;
	}

	public void ResumeMotion()
	{
		isMoving = true;
	}

	private void Update()
	{
		if (isMoving)
		{
			transform.Translate(Velocity * Time.deltaTime);
		}
	}
}
