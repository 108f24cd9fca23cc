/*
 * Collects touch input once per frame. Each GameManager late update forwards the first raw touch
 * to OnTouch listeners. It then reports the sender names that components have pushed since the
 * last late update, grouped by touch type, and clears them. State is static, so Push and GetTouch
 * see the same data from anywhere. Their data holds only until the next late update.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchManager : MonoBehaviour
{
	public enum TouchTypes
	{
		None,
		TouchDown,
		TouchUp,
		Hold,
		Move,
		End
	}
	
	public delegate void UnityTouchEventHandler(TouchPhase touchPhase, Vector2 touchPosition);
	public static event UnityTouchEventHandler OnTouch;
	
	public delegate void TouchComponentEventHandler(TouchTypes type, List<string> names);
	public static event TouchComponentEventHandler OnTouchComponentTriggerd;
	
	/// <summary>
	/// Maps each touch type to the sender names pushed this frame. It is emptied after every
	/// dispatch.
	/// </summary>
	private static Dictionary<TouchTypes, List<string>> touchComponentTouches = new Dictionary<TouchTypes, List<string>>();
	
	private void Start()
	{
		GameManager.OnLateUpdate += OnLateUpdate;
	}
	
	private void OnLateUpdate()
	{		
		InvokeUnityTouchEventFunctions();
		InvokeTouchComponentsEventFunctions();
		
		// Cleared after dispatch, so a name pushed in one frame is never reported in the next.
		touchComponentTouches.Clear();
	}
	
	private static void InvokeUnityTouchEventFunctions()
	{
		if( (OnTouch != null) && (Input.touchCount > 0) ) 
		{	
			// Only the first touch is forwarded; other fingers are ignored.
			Touch touch = Input.GetTouch(0);
			OnTouch(touch.phase, touch.position);
		}
	}
	
	private static void InvokeTouchComponentsEventFunctions()
	{
		if(OnTouchComponentTriggerd != null)
		{
			// Enumerates the dictionary's keys, so a handler pushing a type not yet present would
			// change the dictionary mid-loop.
			foreach(TouchTypes key in touchComponentTouches.Keys)
			{
				OnTouchComponentTriggerd(key, touchComponentTouches[key]);
			}	
		}
	}
	
	public static void Push(TouchTypes type, string sender)
	{
		List<string> senders;		
		// The list is created the first time a type is pushed. The same sender may appear more
		// than once.
		touchComponentTouches.TryGetValue(type, out senders);
	
		if(senders == null)
		{
			senders = new List<string>();
			touchComponentTouches.Add(type, senders);
		}
		
		senders.Add(sender);
	}
	
	/// <summary>
	/// Reports whether the named sender pushed this type since the last late update.
	/// </summary>
	public static bool GetTouch(TouchTypes type, string name)
	{
		List<string> senders;
		touchComponentTouches.TryGetValue(type, out senders);
		
		if(senders != null)
		{
			if(senders.Contains(name))
			{
				return true;
			}
		}
		
		return false;
	}

	private void OnDestroy()
	{
		GameManager.OnLateUpdate -= OnLateUpdate;
	}
}
