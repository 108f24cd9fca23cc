/*
 * Turns off or restores physics collisions between this object's layer and every layer named in
 * IgnoreLayers. The settings go through Physics2D.IgnoreLayerCollision, so they apply globally to
 * those layer pairs. OnDestroy restores collisions.
 */
using UnityEngine;

public class IgnoreCollision : MonoBehaviour 
{
	public string[] IgnoreLayers;
	
	public void IgnoreCollisionWithLayers(bool ignore)
	{	
		collider2D.isTrigger = true;
	
		foreach(string layer in IgnoreLayers)
		{
			int layerIndex = LayerMask.NameToLayer(layer);
			Physics2D.IgnoreLayerCollision(gameObject.layer, layerIndex, ignore);
		}
		
		// The collider always ends as a non-trigger, whatever it was before the call.
		collider2D.isTrigger = false;
	}

	private void OnDestroy()
	{
		IgnoreCollisionWithLayers(false);
	}
}
