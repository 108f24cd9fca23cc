using UnityEngine;

/// <summary>
/// Maps screen points to the world through the camera that shows the UI.
/// </summary>
[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	public Vector3 GetWorldPosition(Vector2 screenPosition)
	{
		return camera.ScreenToWorldPoint(screenPosition);
	}
}
