/*
 * Holds the character's status flags as a bitmask. The only flag defined is Invulnerable, which
 * Star and Superman add and remove.
 */
using UnityEngine;

public class State : MonoBehaviour 
{	
	private MeshRenderer meshRenderer;
	
	[System.Flags]
	public enum States
	{	
		None = 0,
		Invulnerable = 1 << 0
	}

	public States Current { get; private set; }
	
	private void Start()
	{
		meshRenderer = GetComponent<MeshRenderer>();
	}

	public void AddState(States state)
	{
		// Adding a flag that is already set changes nothing.
		Current |= state;
	}

	public void RemoveState(States state)
	{
		// Clears only the given bits. If Current is Invulnerable (1), removing it yields None (0).
		Current &= ~state;
		
		if( (state == States.Invulnerable) && (meshRenderer != null) )
		{
			// Removing invulnerability always leaves the mesh visible, if the object has a
			// MeshRenderer.
			meshRenderer.enabled = true;
		}
	}
}
