/*
 * Holds the name and icon that are copied into a power-up slot.
 */
using UnityEngine;

public class PowerupPickup : MonoBehaviour
{
	public string Name;
	public Sprite Icon;
}
