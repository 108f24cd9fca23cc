/*
 * One row of the upgrade shop, keyed by its GameObject name. It loads the data and progress for
 * that name, shows the level bar and price, and on a button press spends coins to raise the level
 * by one, then pushes upgrade events and an analytics event. maxLevel is the number of
 * GainPerUpgrade entries, so levels run from 0 up to that count.
 */
using UnityEngine;

public class UIUpgradeElement : UIElement {

	public UIToggleButton ToggleButton;
	public SpriteRenderer Icon;
	public TextMesh Name;
	public TextMesh Describtion;
	public TextMesh Price;
	public TextMesh ButtonName;
	public FillBar LevelProgress;

	private UpgradeData data;
	private UpgradeProgress progress;
	private int maxLevel;

	private void Start() {
		// The name is set by UpgradeMenu right after instantiation, and Start runs later, so the
		// name is already in place here.
		data = UpgradeManager.GetUpgradeData(name);
		progress = UpgradeManager.GetUpgradeProgess(name);
		maxLevel = data.GainPerUpgrade.Length;
		SetName();
		SetDescribtion();
		SetIcon();
		SetBuyText();
		SetUpgradeData();
		UpdateElement();
		ToggleButton.OnTouchUp = OnButtonPress;
		isInitialized = true;
	}

	private void OnEnable() {
		// Coins may have changed while the row was hidden, so the colour is refreshed when it is
		// shown again, once the data has been loaded.
		if (isInitialized) {
			UpdateBuyTextColor();
		}
	}

	public void UpdateElement() {
		UpdateBuyTextColor();
	}

	private void OnButtonPress(GameObject sender, Touch touch) {
		Upgrade();
	}

	private void Upgrade() {
		// With 5 gains, levels 0 to 4 can still be upgraded and level 5 is the cap.
		if (progress.Level < maxLevel) {
			int price = UpgradeManager.GetUpgradePrice(name);
			if (GameDataManager.GameData.Coins >= price) {
				GameDataManager.GameData.Coins -= price;
				progress.Level++;
				SetUpgradeData();
				UpdateBuyTextColor();
				EventBus.Push(EventBus.EventTypes.PowerupUpgraded, name);
				AndroidGoogleAnalytics.instance.SendEvent("Shop", "PowerupUpgraded", name, progress.Level);
				// A separate event is pushed when this purchase reaches the cap.
				if (progress.Level == maxLevel) {
					EventBus.Push(EventBus.EventTypes.PowerupMaxUpgraded, name);
				}
			}
		}
	}

	private void SetUpgradeData() {
		// At the cap the price is replaced by dashes and the button shows its inactive sprite;
		// Upgrade already refuses to go further.
		if (progress.Level < maxLevel) {
			SetUpgradeLevel();
			SetPrice();
		} else if (progress.Level == maxLevel) {
			SetUpgradeLevel();
			Price.text = "-----";
			ToggleButton.SetActive(false);
		}
	}

	private void SetName() {
		Name.text = LanguageManager.GetText(data.Name);
	}

	private void SetDescribtion() {
		Describtion.text = LanguageManager.GetText(data.Name + "_Des");
	}

	private void SetPrice() {
		Price.text = UpgradeManager.GetUpgradePrice(name).ToString();
	}

	private void SetIcon() {
		Icon.sprite = SpriteManager.GetSprite("Icon_Upgrade_" + data.Name);
	}

	private void SetBuyText() {
		ButtonName.text = LanguageManager.GetText("Buy");
	}

	private void UpdateBuyTextColor() {
		// White means the row is affordable and grey means it is not; at max level the colour is
		// left as it is.
		if (progress.Level < maxLevel) {
			int price = UpgradeManager.GetUpgradePrice(name);
			if (GameDataManager.GameData.Coins >= price) {
				ButtonName.color = Color.white;
			} else {
				ButtonName.color = Color.grey;
			}
		}
	}

	private void SetUpgradeLevel() {
		LevelProgress.SetMaxElements(data.GainPerUpgrade.Length);
		LevelProgress.SetFilledElements(progress.Level);
	}
}
