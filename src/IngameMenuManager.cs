/*
 * Spawns one in-game menu at a time from the "Level" pool and records which menu is open. A new
 * request is ignored until the spawned menu calls its Closed callback, which resets CurrentMenu to
 * None.
 */
using UnityEngine;

public class IngameMenuManager : MonoBehaviour
{
	private static IngameMenuManager instance;

	public static IngameMenuManager Instance { get { return instance; } }

	public GameObject PauseMenuPrefab;
	public GameObject ReviveMenuPrefab;
	public GameObject ScoreMenuPrefab;

	public GameObject UI;

	public enum Menus { None, Pause, Revive, Score };
	public Menus CurrentMenu { get; private set; }

	private IngameMenu currentMenu;

	private void Awake()
	{
		instance = this;
	}

	public void ShowUI(bool show)
	{
		UI.SetActive(show);
	}

	public void ShowMenu(Menus menu)
	{
		if (CurrentMenu == Menus.None)
		{
			GameObject menuPrefab = GetMenuPrefab(menu);
			CreateMenu(menuPrefab);
			
			CurrentMenu = menu;
		}
	}

	public void ShowMenuById(int id)
	{
		// Casts the integer straight to Menus, e.g. 2 selects Revive.
		Menus menu = (Menus) id;
		
		if (CurrentMenu == Menus.None)
		{
			GameObject menuPrefab = GetMenuPrefab(menu);
			CreateMenu(menuPrefab);
			
			CurrentMenu = menu;
		}
	}

	private GameObject GetMenuPrefab(Menus menu)
	{
		switch (menu)
		{
			case Menus.Pause:
				CurrentMenu = Menus.Pause;
				return PauseMenuPrefab;

			case Menus.Revive:
				CurrentMenu = Menus.Revive;
				return ReviveMenuPrefab;

			case Menus.Score:
				CurrentMenu = Menus.Score;
				return ScoreMenuPrefab;
				
			default:
				return null;
		}
	}

	private void CreateMenu(GameObject menuPrefab)
	{
		// The prefab must be registered in the "Level" pool under its own name.
		var spawnedMenu = PathologicalGames.PoolManager.Pools["Level"].Spawn(menuPrefab.name);

		currentMenu = spawnedMenu.GetComponent<IngameMenu>();
		currentMenu.transform.parent = transform;

		// Assigned, not added, so it replaces any handler left on a reused pooled menu.
		currentMenu.Closed = OnMenuClosed;
	}

	private void OnMenuClosed()
	{
		CurrentMenu = Menus.None;
	}
}
