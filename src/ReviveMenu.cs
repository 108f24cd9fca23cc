/*
 * Revive popup that offers to spend coins to continue. The cost starts at 100 and doubles after
 * each paid revive. Because reviveCosts is an instance field, the doubling persists for as long as
 * this pooled instance is reused. Texts and the Yes colour are refreshed on every enable.
 */
using UnityEngine;

public class ReviveMenu : IngameMenu 
{
	public TextMesh TotalCoins;
	public TextMesh CostsText;
	public TextMesh YesText;
	public TextMesh NoText;
	public SpriteRenderer Header;
	
	private int reviveCosts = 100;

	// Use this for initialization
	void Start () 
	{
		SetHeader();
		SetTexts();
	}	
	
	private void OnEnable()
	{
		// Refreshed on each enable so a reused instance shows the current price and balance.
		UpdateCostText();
		UpdateTotalCoins();
		UpdateButtons();
	}
	
	private void SetTexts()
	{
		UpdateCostText();
		UpdateTotalCoins();
		
		YesText.text = LanguageManager.GetText("Yes");
		NoText.text = LanguageManager.GetText("No");
	}
	
	private void UpdateButtons()
	{			
		if(GameDataManager.GameData.Coins >= reviveCosts)
		{
			// Grey only signals the Yes option is unaffordable; the press handler checks the
			// balance again.
			YesText.color = Color.white;
		}
		else
		{
			YesText.color = Color.grey;
		}
	}
	
	private void SetHeader()
	{	
		Header.sprite = SpriteManager.GetSprite("Header_Revive_" + LanguageManager.LanguageCode);	
	}	
	
	private void UpdateCostText()
	{
		// Uses rich-text colour tags around the price.
		CostsText.text = LanguageManager.GetText("ReviveText") + " <color=#faf283>" + reviveCosts + "</color>";
	}
	
	private void UpdateTotalCoins()
	{
		TotalCoins.text = GameDataManager.GameData.Coins.ToString();
	}

	protected override void OnButtonUp(GameObject sender, Touch touch)
	{
		if(sender.name == "Button_Yes")
		{
			if(GameDataManager.GameData.Coins >= reviveCosts)
			{
				// The Revived event is pushed before the coins are deducted and the menu is
				// closed.
				EventBus.Push(EventBus.EventTypes.Revived);
				
				GameDataManager.GameData.Coins -= reviveCosts;
				// With a starting cost of 100, the costs go 100, 200, 400 and so on.
				reviveCosts *= 2;
				Close();
			}
		}
		else if(sender.name == "Button_No")
		{
			// Here the menu closes before Scored is pushed, the reverse of the Yes path.
			Close();
			EventBus.Push(EventBus.EventTypes.Scored);
		}
	}
}
