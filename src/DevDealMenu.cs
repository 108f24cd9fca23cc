/*
 * Screen that offers a single in-app purchase. On start it fills localized sprites and text and
 * shows the thank-you graphic if the deal is already bought. A button press asks the store to buy
 * the SKU only when it is not yet owned. When the purchase-done event arrives for this SKU, the
 * thank-you graphic and the button sprite are refreshed from the saved DevDealBought flag.
 */
using UnityEngine;

public class DevDealMenu : MonoBehaviour {

	public const string Sku = "sku_devdeal";

	public UIToggleButton ToggleButton;
	public TextMesh ButtonLabel;
	public TextMesh SupportUs;
	public TextMesh DescribtionLabel;
	public GameObject ThankYou;
	public SpriteRenderer Deal; 

	void Start() {
		SetLocalizedSprites();
		SetButtonLabel();
		SetDescribtionLabel();
		SetThankYou();
		ToggleButton.OnTouchUp = OnButtonPress;
		EventBus.Register(EventBus.EventTypes.InAppPurchaseDone, OnPurchaseDone);
	}

	private void OnPurchaseDone(params object[] data) {
		// The first event argument is cast to the SKU string, and events for other products are
		// ignored.
		if ((string)data[0] == Sku) {
			SetThankYou();
			SetToggleButton();
		}
	}

	private void SetLocalizedSprites() {
		ThankYou.GetComponent<SpriteRenderer>().sprite = SpriteManager.GetSprite("ThankYou_" + LanguageManager.LanguageCode);
		Deal.sprite = SpriteManager.GetSprite("DevDeal_" + LanguageManager.LanguageCode);
	}

	private void OnButtonPress(GameObject sender, Touch touch) {
		Buy();
	}

	private void Buy() {
		if (!GameDataManager.GameData.DevDealBought) {
			AndroidInAppPurchaseManager.instance.purchase(Sku);
		}
	}

	private void SetToggleButton() {
		if (GameDataManager.GameData.DevDealBought) {
			// When the deal is owned, the button shows its inactive sprite. Buy also refuses the
			// purchase, so the button has no effect.
			ToggleButton.SetActive(false);
		} else {
			ToggleButton.SetActive(true);
		}
	}

	private void SetButtonLabel() {
		ButtonLabel.text = LanguageManager.GetText("Buy");
	}

	private void SetDescribtionLabel() {
		SupportUs.text = LanguageManager.GetText("SupportUs");
		DescribtionLabel.text = LanguageManager.GetText("DevDeal_Des");
	}

	private void SetThankYou() {
		if (GameDataManager.GameData.DevDealBought) {
			ThankYou.SetActive(true);
		} else {
			ThankYou.SetActive(false);
		}
	}

	void OnDestroy() {
		EventBus.Unregister(EventBus.EventTypes.InAppPurchaseDone, OnPurchaseDone);
	}
}
