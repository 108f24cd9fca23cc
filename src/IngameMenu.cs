/*
 * Base class for in-game popup menus. On Awake it routes every button's touch-up to the subclass's
 * OnButtonUp. Close notifies the Closed listener and then returns the menu to the "Level" pool.
 */
using UnityEngine;

public abstract class IngameMenu : MonoBehaviour 
{
	public delegate void MenuEventHandler();
	public MenuEventHandler Closed;
	
	public TouchButton[] Buttons;

	private void Awake()
	{
		SubscribeToButtons();
	}
	
	private void SubscribeToButtons()
	{
		foreach(TouchButton button in Buttons)
		{
			// This assignment replaces any other touch-up handler on these buttons.
			button.OnTouchUp = OnButtonUp;
		}
	}

	protected abstract void OnButtonUp(GameObject sender, Touch touch);
	
	protected void Close()
	{	
		if(Closed != null)
		{
			// Listeners run before the despawn, while the menu is still active.
			Closed();
		}
		
		PathologicalGames.PoolManager.Pools["Level"].Despawn(transform);
	}
}
