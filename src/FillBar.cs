/*
 * Builds a row of child sprites and shows the first FilledElements of them with the filled sprite
 * and the rest with the unfilled one. Awake builds the row once from the serialized counts.
 * SetMaxElements destroys and rebuilds the children, while SetFilledElements only swaps sprites on
 * the existing children.
 */
using UnityEngine;
using System.Collections.Generic;

public class FillBar : MonoBehaviour
{
	[SerializeField]
	private int MaxElements;
	[SerializeField]
	private int FilledElements;

	public float ElementOffset;
	public Sprite textureUnfilled;
	public Sprite textureFilled;
	public int ElementsOrderInLayer;
	public Orientations Orientation;

	public List<SpriteRenderer> Elements { get; private set; }

	public enum Orientations
	{
		Right,
		Left
	};

	void Awake()
	{
		Init();
	}

	private void Init()
	{
		// Guards against building the row twice; Elements stays null until the first Init.
		if (Elements == null)
		{
			Elements = new List<SpriteRenderer>();
			
			CreateChildElements(MaxElements);
			UpdateFillBar();
		}
	}

	public void SetFill(int value)
	{
		// Sets max and filled to the same value, so the rebuilt bar is completely filled.
		SetMaxElements(value);
		SetFilledElements(value);
	}

	public void SetFilledElements(int value)
	{
		// Values above MaxElements are ignored, leaving the old fill; there is no lower bound
		// here.
		if (value <= MaxElements)
		{
			FilledElements = value;

			UpdateFillBar();
		}
	}

	public void SetMaxElements(int value)
	{
		MaxElements = value;

		// Clamp first so UpdateFillBar never indexes past the new row.
		if (FilledElements > MaxElements)
		{
			FilledElements = MaxElements;
		}

		ClearFillBar();
		CreateChildElements(MaxElements);
		UpdateFillBar();
	}

	private void UpdateFillBar()
	{
		for (int i = 0; i < FilledElements; i++)
		{
			Elements[i].sprite = textureFilled;
		}
		
		for (int i = FilledElements; i < MaxElements; i++)
		{
			Elements[i].sprite = textureUnfilled;
		}
	}

	private void CreateChildElements(int count)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject child = new GameObject(name + i);
			child.transform.parent = transform;

			Vector3 pos = transform.position;
			switch (Orientation)
			{
				case Orientations.Right:
					// Spacing is the parent's x scale plus ElementOffset per step, e.g. scale 1,
					// offset 0.2, i = 2 gives x + 2.4; Left mirrors this toward negative x.
					pos.x += transform.localScale.x * i + ElementOffset * i;
					break;

				case Orientations.Left:
					pos.x -= transform.localScale.x * i + ElementOffset * i;
					break;
			}

			child.transform.position = pos;
			child.transform.localScale = Vector3.one;
			child.layer = gameObject.layer;

			SpriteRenderer spriteRenderer = child.AddComponent<SpriteRenderer>();
			spriteRenderer.sprite = textureUnfilled;
			spriteRenderer.sortingOrder = ElementsOrderInLayer;

			Elements.Add(spriteRenderer);
		}
	}

	private void ClearFillBar()
	{
		foreach (SpriteRenderer element in Elements)
		{
			Destroy(element.gameObject);
		}
		Elements.Clear();
	}
}
