/*
 * Holds a global pause flag and rebroadcasts Unity's Update and LateUpdate as static events for
 * subscribers; Pause and Resume also set Time.timeScale to 0 or 1.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public static GameStates GameState = GameStates.Running;

	public delegate void EngineEvent();
	public static event EngineEvent OnUpdate;
	public static event EngineEvent OnLateUpdate;

	public enum GameStates
	{
		Running,
		Pause
	}

	private void Update ()
	{
		if (OnUpdate != null) {
			OnUpdate();
		}
	}

	private void LateUpdate ()
	{
		if (OnLateUpdate != null) {
			OnLateUpdate();
		}
	}

	public static void Pause ()
	{
		Time.timeScale = 0f;
		GameState = GameStates.Pause;
	}

	public static void Resume ()
	{
		Time.timeScale = 1f;
		GameState = GameStates.Running;
	}
}
