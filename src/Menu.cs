/*
 * Menu base that, on Awake, finds the MenuManager on its direct parent and logs an error if none
 * is there.
 */
using UnityEngine;

public class Menu : MonoBehaviour 
{
	protected MenuManager MenuManager { get; private set; } 
	
	private void Awake()
	{	
		MenuManager = transform.parent.GetComponent<MenuManager>();
	
		if(MenuManager == null)
		{
			Debug.LogError("Menu needs to be child of a MenuManager");
		}
	}
}
