/*
 * Dresses the Spine skeleton from the clothes that are currently equipped. Each body slot's
 * attachment is taken from the skin named by the Group of the cloth in the matching equipment
 * slot. It runs once at Start and again whenever UpdateAttachments is called, as the customizer
 * does on each cloth change.
 */
using UnityEngine;

public class EquipmentManager : MonoBehaviour {

	private SkeletonAnimation skeletonAnimation;

	void Start() {
		skeletonAnimation = GetComponent<SkeletonAnimation>();
		UpdateAttachments();
	}

	public void UpdateAttachments() {
		ClothData head = ClothManager.GetEquiped(ClothData.Slots.Head);
		ClothData legs = ClothManager.GetEquiped(ClothData.Slots.Legs);
		ClothData chest = ClothManager.GetEquiped(ClothData.Slots.Chest);
		ClothData boots = ClothManager.GetEquiped(ClothData.Slots.Boots);

		// Chest clothing covers five slots (body, both hands and both shoulders), legs cover five,
		// boots cover two and the head covers one.
		SwitchAttachment("slt_head", head.Group, "skp_head");
		SwitchAttachment("slt_body", chest.Group, "skp_body");
		SwitchAttachment("slt_right_hand", chest.Group, "skp_right_hand");
		SwitchAttachment("slt_left_hand", chest.Group, "skp_left_hand");
		SwitchAttachment("slt_right_shoulder", chest.Group, "skp_right_shoulder");
		SwitchAttachment("slt_left_shoulder", chest.Group, "skp_left_shoulder");
		SwitchAttachment("slt_hip", legs.Group, "skp_hip");
		SwitchAttachment("slt_right_upperleg", legs.Group, "skp_right_upperleg");
		SwitchAttachment("slt_right_lowerleg", legs.Group, "skp_right_lowerleg");
		SwitchAttachment("slt_left_upperleg", legs.Group, "skp_left_upperleg");
		SwitchAttachment("slt_left_lowerleg", legs.Group, "skp_left_lowerleg");
		SwitchAttachment("slt_right_foot", boots.Group, "skp_right_foot");
		SwitchAttachment("slt_left_foot", boots.Group, "skp_left_foot");
	}

	/// <summary>
	/// Looks up the slot's index, finds the named attachment in the chosen skin at that index, and
	/// assigns it straight to the slot. This overrides whatever the active skin would show there.
	/// </summary>
	private void SwitchAttachment(string slotName, string skinName, string targetAttachment) {
		int slotIndex = skeletonAnimation.skeleton.FindSlotIndex(slotName);
		Spine.Skin skin = skeletonAnimation.skeleton.data.FindSkin(skinName);
		Spine.Attachment attachment = skin.GetAttachment(slotIndex, targetAttachment);
		skeletonAnimation.skeleton.FindSlot(slotName).attachment = attachment;
	}
}
