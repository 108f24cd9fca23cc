/*
 * Shows a localised power-up name and its "Hint" description, writing the same text to each front
 * and background TextMesh.
 */
using UnityEngine;

public class PowerupHint : MonoBehaviour
{
	public TextMesh Name;
	public TextMesh NameBackground;

	public TextMesh Describtion;
	public TextMesh DescribtionBackground;

	public void SetPowerup(string name)
	{
		Name.text = LanguageManager.GetText(name);
		NameBackground.text = LanguageManager.GetText(name);

		Describtion.text = LanguageManager.GetText(name + "Hint");
		DescribtionBackground.text = LanguageManager.GetText(name + "Hint");
	}

	/// <summary>
	/// Replays the animation each time the pool spawns this instance.
	/// </summary>
	private void OnSpawned()
	{
		animation.Play();
	}
}
