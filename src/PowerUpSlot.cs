using UnityEngine;

/// <summary>
/// One slot on the power-up bar. Name is the stored power-up, Icon is shown by the slot's
/// SpriteRenderer and Color tints it.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class PowerUpSlot : MonoBehaviour
{
	public string Name { get; set; }

	public Sprite Icon
	{
		get { return GetComponent<SpriteRenderer>().sprite; }
		set { GetComponent<SpriteRenderer>().sprite = value; }
	}

	public Color Color
	{
		get { return GetComponent<SpriteRenderer>().color; }
		set { GetComponent<SpriteRenderer>().color = value; }
	}
}
