/*
 * Builds the achievements screen. On Start it picks a header sprite for the current language and
 * creates one list element per entry in AchievmentManager.Achievments, stacked downward inside the
 * scroll container. It then recomputes the scroll limits and routes the close button back to the
 * main menu. Elements must exist before UpdateRestrictions runs, because the container's own
 * OnEnable call happens before they are created.
 */
using UnityEngine;

public class AchievmentMenu : Menu
{
	public UIScrollContainer ScrollContainer;
	public UIAchievmentElement AchievmentElementPrefab;
	
	public TouchButton CloseButton;
	public SpriteRenderer Header;
	
	private Vector3 tempPosition = Vector3.zero;

	void Start ()
	{
		// The sprite key joins a fixed prefix with the language code, so each language needs its
		// own header sprite.
		SetHeader();
		CreateElements();
		
		ScrollContainer.UpdateRestrictions();
	
		// This is an assignment rather than +=, so it replaces any handler already on the button.
		CloseButton.OnTouchUp = CloseMenu;
	}
	
	private void SetHeader()
	{	
		Header.sprite = SpriteManager.GetSprite("Header_Achievement_" + LanguageManager.LanguageCode);	
	}
	
	private void CloseMenu(GameObject sender, Touch touch)
	{
		MenuManager.ChangeMenu("MainMenu");
	}	
	
	private void CreateElements()
	{
		// Elements are spaced by the prefab's height, so entry i is placed i heights below the
		// container's position. With a height of 1.5, entry 2 is placed 3 units below the
		// container.
		for(int i = 0; i < AchievmentManager.Achievments.Length; i++)
		{
			tempPosition.x = ScrollContainer.transform.position.x;
			tempPosition.y = i * -AchievmentElementPrefab.Height + ScrollContainer.transform.position.y;
			tempPosition.z = ScrollContainer.transform.position.z;
			
			UIAchievmentElement element = Instantiate(AchievmentElementPrefab, tempPosition, Quaternion.identity) as UIAchievmentElement;
			element.transform.parent = ScrollContainer.transform;
			// The element's GameObject name becomes its localisation key in UIAchievmentElement,
			// so it must match the achievement's name.
			element.name = AchievmentManager.Achievments[i].name;
			
			// Set right after Instantiate and before the element's Start runs, which reads this
			// property.
			element.Achievment = AchievmentManager.Achievments[i];
		}
	}
}
