/*
 * Switches between menu screens, which are the direct child GameObjects of this object, gathered
 * once in Start. ChangeMenu hides all of them and then shows the one whose GameObject name
 * matches. A call made before Start finds no menus.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuManager : MonoBehaviour 
{
	private List<GameObject> menus = new List<GameObject>();
	
	// Use this for initialization
	void Start ()
	{
		FindMenusInChildren();
	}
	
	public void ChangeMenu(string menuName)
	{
		DeactivateAll();
		// If the name matches nothing, every menu stays hidden and an error is logged.
		ActivateMenu(menuName);
	}
	
	private void ActivateMenu(string menuName)
	{
		GameObject menu = GetMenuByName(menuName);
		
		if(menu != null)
		{
			menu.SetActive(true);
		}
		else
		{
			Debug.LogError(string.Format("Menu {0} not found", menuName));
		}
	}
	
	private void DeactivateAll()
	{
		foreach(GameObject menu in menus)
		{
			menu.SetActive(false);
		}
	}
	
	private GameObject GetMenuByName(string name)
	{
		// Returns the first child with that exact name, so duplicate names leave the later ones
		// unreachable.
		return menus.Find(gameObject => gameObject.name == name);
	}
	
	private void FindMenusInChildren()
	{
		foreach(Transform child in gameObject.transform)
		{
			menus.Add(child.gameObject);
		}
	}
}
