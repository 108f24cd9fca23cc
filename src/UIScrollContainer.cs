/*
 * Sets the drag camera's scroll limits from the active UIElement children of this object. It
 * assumes the first child found is the topmost and the last is the bottommost, which is the order
 * AchievmentMenu creates them in. It recomputes on enable and when called after elements are
 * added.
 */
using UnityEngine;

public class UIScrollContainer : MonoBehaviour 
{
	public UIDragCamera DragCamera;
	
	private void OnEnable()
	{
		UpdateRestrictions();
	}

	public void UpdateRestrictions()
	{
		UIElement[] elements = FindUIElements();
		
		// With no active elements the previous restriction is kept.
		if(elements.Length > 0)
		{
			float maxHeight = elements[0].GetComponent<SpriteRenderer>().bounds.max.y;
			float minHeight = elements[elements.Length - 1].GetComponent<SpriteRenderer>().bounds.min.y;
			
			// The Rect carries the top edge in its y and the bottom edge in its height field. Its
			// x and width are 0, and UIDragCamera interprets the values.
			DragCamera.SetRestriction(new Rect(0, maxHeight, 0, minHeight));
		}
	}
	
	private UIElement[] FindUIElements()
	{
		return gameObject.GetComponentsInChildren<UIElement>(false);
	}
}
