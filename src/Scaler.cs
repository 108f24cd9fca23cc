using UnityEngine;

/// <summary>
/// While active, pulses the object's scale around its starting scale.
/// </summary>
public class Scaler : MonoBehaviour
{
	public float Amplitude = 0.1f;
	public float Period = 1.0f;

	public bool IsActive { get; set; }

	private Vector3 startScale;
	private float timer;

	private void Awake()
	{
		IsActive = true;
		startScale = transform.localScale;
	}

	private void Update()
	{
		if (IsActive)
		{
			timer += Time.deltaTime;
			float pulse = 1.0f + Amplitude * (float)System.Math.Sin(timer / Period * 2.0 * System.Math.PI);
			transform.localScale = startScale * pulse;
		}
	}
}
