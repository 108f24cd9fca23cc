/*
 * Touch button with two looks; SetActive and Toggle store the flag and swap the sprite.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class UIToggleButton : TouchButton {

	public Sprite ActiveSprite;
	public Sprite InactiveSprite;

	public bool IsActive {
		get; private set;
	}

	private SpriteRenderer spriteRenderer;
	private bool isInitialized;

	private void Start() {
		Init();
	}

	private void Init() {
		// Init runs lazily from SetSprite as well, so SetActive works even when another component
		// calls it before this one's Start.
		if (!isInitialized) {
			spriteRenderer = GetComponent<SpriteRenderer>();
			isInitialized = true;
		}
	}

	public void SetActive(bool value) {
		IsActive = value;
		if (IsActive) {
			SetSprite(ActiveSprite);
		} else {
			SetSprite(InactiveSprite);
		}
	}

	public bool Toggle() {
		IsActive = !IsActive;
		SetActive(IsActive);
		return IsActive;
	}

	private void SetSprite(Sprite sprite) {
		Init();
		spriteRenderer.sprite = sprite;
	}
}
