/*
 * Base component for list elements, giving the world-space height of its sprite.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class UIElement : MonoBehaviour
{
	protected bool isInitialized;
	
	//based on spriteRenderer
	public float Height
	{
		// Reads the current world bounds, so it includes the object's scale.
		get { return GetComponent<SpriteRenderer>().bounds.size.y; }
	}	
}
