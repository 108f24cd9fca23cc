/*
 * Builds the upgrade shop list: one UIUpgradeElement is created for each entry in
 * UpgradeManager.UpgradeDatas, stacked down inside the scroll container. Whenever any powerup is
 * upgraded, every row refreshes its colour, since the coin total they all compare against has
 * changed.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeMenu : MonoBehaviour {

	public UIScrollContainer ScrollContainer;
	public UIUpgradeElement UpgradeElementPrefab;

	private Vector3 tempPosition = Vector3.zero;
	private List<UIUpgradeElement> upgradeElements = new List<UIUpgradeElement>();

	void Start() {
		CreateElements();
		ScrollContainer.UpdateRestrictions();
		EventBus.Register(EventBus.EventTypes.PowerupUpgraded, OnPowerupUpgraded);
	}

	void OnPowerupUpgraded(params object[] data) {
		// Every row is refreshed, not only the one that was bought, because the coins have changed
		// for all of them.
		UpdateElements();
	}

	void UpdateElements() {
		foreach (UIUpgradeElement element in upgradeElements) {
			element.UpdateElement();
		}
	}

	private void CreateElements() {
		for (int i = 0; i < UpgradeManager.UpgradeDatas.Count; i++) {
			tempPosition.x = ScrollContainer.transform.position.x;
			// Rows are spaced downward by the prefab height: with a Height of 2, row 3 sits 6
			// units below the container.
			tempPosition.y = i * -UpgradeElementPrefab.Height + ScrollContainer.transform.position.y;
			tempPosition.z = ScrollContainer.transform.position.z;
			UIUpgradeElement element = Instantiate(UpgradeElementPrefab, tempPosition, Quaternion.identity) as UIUpgradeElement;
			element.transform.parent = ScrollContainer.transform;
			// The name is the key each element uses in its Start to load its own data and
			// progress.
			element.name = UpgradeManager.UpgradeDatas[i].Name;
			upgradeElements.Add(element);
		}
	}

	void OnDestroy() {
		EventBus.Unregister(EventBus.EventTypes.PowerupUpgraded, OnPowerupUpgraded);
	}
}
