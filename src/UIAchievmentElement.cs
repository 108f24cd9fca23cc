/*
 * One row in the achievements list. On Start it shows the icon, a localised name and description,
 * a reward line and a checkmark for unlocked achievements. The text keys come from the
 * GameObject's name, so AchievmentMenu's naming and the Achievment assignment must be in place
 * before Start runs.
 */
using UnityEngine;

public class UIAchievmentElement : UIElement
{
	public SpriteRenderer AchievmentIcon;
	
	public TextMesh Name;
	public TextMesh Describtion;
	public TextMesh Reward;
	public SpriteRenderer Hook;
		
	public Achievment Achievment { get; set; }

	// Use this for initialization
	void Start ()
	{
		SetAchievmentIcon();
		SetName();
		SetDescribtion();
		SetRewardLabel();
		SetHook();
	}
	
	public void SetAchievmentIcon()
	{
		AchievmentIcon.sprite = Achievment.Icon;
	}
	
	public void SetName()
	{
		// The GameObject's name is the text key. An element named "Climb" looks up "Climb" here
		// and "Climb_Des" for its description.
		Name.text = LanguageManager.GetText(name);
	}
	
	public void SetDescribtion()
	{
		Describtion.text = LanguageManager.GetText(name + "_Des");
	}
	
	public void SetRewardLabel()
	{
		Reward.text = LanguageManager.GetText("Reward") + ": ";
		
		// Reward types not handled below leave just the label and colon.
		switch(Achievment.RewardType)
		{
			case Achievment.RewardTypes.Gold:
			{
				Reward.text += Achievment.Reward + " " + LanguageManager.GetText("Coins") ;
				break;
			}
			
			case Achievment.RewardTypes.Cloth:
			{
				// For clothing, Reward holds a numeric cloth id. The text key is the cloth's Group
				// followed by its Slot.
				ClothData data = ClothManager.GetClothData(int.Parse(Achievment.Reward));
				Reward.text += " " + LanguageManager.GetText(data.Group + data.Slot);
				break;
			}
			
			case Achievment.RewardTypes.ClothSet:
			{
				// For cloth sets, Reward is itself a text key.
				Reward.text += LanguageManager.GetText(Achievment.Reward) + " " + LanguageManager.GetText("ClothSetUnlocked");
				break;
			}
		}
	}
	
	public void SetHook()
	{
		Hook.enabled = AchievmentManager.IsUnlocked(Achievment.Id);
	}
}
