/*
 * Keeps a preview character in step with the equipped clothes: each ClothEquiped event reapplies
 * its attachments, and its skeleton is advanced here every frame.
 */
using UnityEngine;

public class Customizer : MonoBehaviour {

	public GameObject Ted;

	private SkeletonAnimation tedAnimation;
	private EquipmentManager tedEquipment;

	void Start() {
		tedAnimation = Ted.GetComponent<SkeletonAnimation>();
		tedEquipment = Ted.GetComponent<EquipmentManager>();
		EventBus.Register(EventBus.EventTypes.ClothEquiped, OnClothChanged);
	}

	private void OnClothChanged(params object[] data) {
		tedEquipment.UpdateAttachments();
	}

	void Update() {
		tedAnimation.Update(Time.deltaTime);
	}

	/// <summary>
	/// Unregistering stops the bus from calling back into a destroyed component.
	/// </summary>
	void OnDestroy() {
		EventBus.Unregister(EventBus.EventTypes.ClothEquiped, OnClothChanged);
	}
}
