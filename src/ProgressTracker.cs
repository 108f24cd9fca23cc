using UnityEngine;

/// <summary>
/// Tracks the highest height in whole units the player has reached in this level.
/// </summary>
public class ProgressTracker : MonoBehaviour
{
	public int ReachedHeight { get; private set; }

	private Player player;

	private void Start()
	{
		player = FindObjectOfType(typeof(Player)) as Player;
	}

	private void Update()
	{
		int height = (int)player.transform.position.y;
		if (height > ReachedHeight)
		{
			ReachedHeight = height;
		}
	}
}
