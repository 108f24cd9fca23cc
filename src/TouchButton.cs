/*
 * Turns touches and left-mouse input inside a world-space rectangle into button events. Each frame
 * it converts screen positions to world space through the nearest UICamera, and for every hit it
 * pushes a TouchManager entry named after this GameObject and calls the matching delegate. The
 * mouse is read only when no touch is present. The rectangle is centred on the transform in Start,
 * and again every frame for Moveable buttons.
 */
using UnityEngine;
using System;

public class TouchButton : MonoBehaviour
{
	public Behaviours Behaviour;

	/// <summary>
	/// The owner sets width and height; x and y are always recomputed from the transform.
	/// </summary>
	public Rect TouchArea = new Rect();

	public delegate void TouchEvent(GameObject sender, Touch touch);
	public TouchEvent OnTouchDown;
	public TouchEvent OnTouchUp;
	public TouchEvent OnHold;
	public TouchEvent OnMove;

	public enum Behaviours
	{
		Static,
		Moveable
	};

	private AudioSource audioSource;
	private new Animation animation;
	private UICamera uiCamera;

	void Awake ()
	{
		FindUICamera ();
		
		animation = GetComponent<Animation> ();
	}

	void Start ()
	{
		UpdateTouchAreaPosition ();
	}

	void Update ()
	{
		CheckTouchInput ();
		CheckMouseInput ();
		
		if (Behaviour == Behaviours.Moveable) {
			UpdateTouchAreaPosition ();
		}
	}

	private void UpdateTouchAreaPosition ()
	{
		// Centres the rectangle, e.g. position (2, 1) and width 0.7 give x = 1.65 and y = 0.65.
		TouchArea.x = transform.position.x - TouchArea.width / 2;
		TouchArea.y = transform.position.y - TouchArea.height / 2;
	}

	private void FindUICamera ()
	{
		UICamera[] cameras = FindObjectsOfType<UICamera> ();
		
		// Picks the camera nearest this object; on a tie the earlier one in the array is kept.
		uiCamera = GetClosestCamera (cameras);
		if (uiCamera == null) {
			Debug.LogError ("No UICamera found");
		}
	}

	private UICamera GetClosestCamera (UICamera[] cameras)
	{
		if (cameras.Length > 0) {
			UICamera closest = cameras[0];
			float distance = Vector3.Distance (transform.position, closest.transform.position);
			
			foreach (UICamera cam in cameras) {
				float tempDist = Vector3.Distance (transform.position, cam.transform.position);
				if (tempDist < distance) {
					closest = cam;
					distance = tempDist;
				}
			}

			return closest;
		}
		return null;
	}

	private void CheckTouchInput ()
	{
		if (Input.touchCount > 0) {
			foreach (Touch touch in Input.touches) {
				Vector3 worldPos = uiCamera.GetWorldPosition (touch.position);
					
				// Rect.Contains only tests x and y, so depth is ignored.
				if (TouchArea.Contains (worldPos)) {
					// Touches in the Canceled phase raise no event.
					if (touch.phase == TouchPhase.Began) {
						TouchManager.Push (TouchManager.TouchTypes.TouchDown, gameObject.name);
						InvokeTouchEvent (OnTouchDown, touch);
					} else if (touch.phase == TouchPhase.Stationary) {
						TouchManager.Push (TouchManager.TouchTypes.Hold, gameObject.name);
						InvokeTouchEvent (OnHold, touch);
					} else if (touch.phase == TouchPhase.Moved) {
						TouchManager.Push (TouchManager.TouchTypes.Move, gameObject.name);
						InvokeTouchEvent (OnMove, touch);
					} else if (touch.phase == TouchPhase.Ended) {
						TouchManager.Push (TouchManager.TouchTypes.End, gameObject.name);
						InvokeTouchEvent (OnTouchUp, touch);
					}
				}
			}
		}
	}

	private void InvokeTouchEvent (TouchEvent type, Touch touch)
	{
		if (type != null) {
			// The sender is this GameObject, which listeners use to reach components on the
			// button.
			type (gameObject, touch);
		}
	}

	private void CheckMouseInput ()
	{
		// GetMouseButtonUp is included so the release frame reaches the End branch.
		if (Input.touchCount == 0 && (Input.GetMouseButton (0) || Input.GetMouseButtonUp (0))) {
			// The mouse stands in for one finger: press, hold and release act as Began,
			// Stationary and Ended.
			Vector3 worldPos = uiCamera.GetWorldPosition (Input.mousePosition);
			// Only position is set; phase and the other Touch fields keep their defaults.
			Touch touch = new Touch ();
			touch.position = Input.mousePosition;

			if (TouchArea.Contains (worldPos)) {
				if (Input.GetMouseButtonDown (0)) {
					TouchManager.Push (TouchManager.TouchTypes.TouchDown, gameObject.name);
					InvokeTouchEvent (OnTouchDown, touch);
				} else if (Input.GetMouseButton (0)) {
					TouchManager.Push (TouchManager.TouchTypes.Hold, gameObject.name);
					InvokeTouchEvent (OnHold, touch);
				} else {
					TouchManager.Push (TouchManager.TouchTypes.End, gameObject.name);
					InvokeTouchEvent (OnTouchUp, touch);
				}
			}
		}
	}

	private void OnDrawGizmos ()
	{
		// Recomputed here so the area appears in the editor outside play mode.
		TouchArea.x = transform.position.x - TouchArea.width / 2;
		TouchArea.y = transform.position.y - TouchArea.height / 2;
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine (new Vector3 (TouchArea.x, TouchArea.y), new Vector3 (TouchArea.x + TouchArea.width, TouchArea.y));
		Gizmos.DrawLine (new Vector3 (TouchArea.x, TouchArea.y), new Vector3 (TouchArea.x, TouchArea.y + TouchArea.height));
	}
}
