using UnityEngine;

/// <summary>
/// Scrolls the camera vertically as a finger drags, keeping it between the restriction's top (y)
/// and bottom (height).
/// </summary>
[RequireComponent(typeof(Camera))]
public class UIDragCamera : MonoBehaviour
{
	private Rect restriction;
	private Vector2 lastPosition;

	private void Start()
	{
		TouchManager.OnTouch += OnTouch;
	}

	public void SetRestriction(Rect restriction)
	{
		this.restriction = restriction;
	}

	private void OnTouch(TouchPhase touchPhase, Vector2 touchPosition)
	{
		if (touchPhase == TouchPhase.Moved)
		{
			// Content follows the finger, so the camera moves the other way.
			float delta = camera.ScreenToWorldPoint(touchPosition).y - camera.ScreenToWorldPoint(lastPosition).y;
			Vector3 position = transform.position;
			position.y = Mathf.Clamp(position.y - delta, restriction.height, restriction.y);
			transform.position = position;
		}
		lastPosition = touchPosition;
	}

	private void OnDestroy()
	{
		TouchManager.OnTouch -= OnTouch;
	}
}
