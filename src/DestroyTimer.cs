using UnityEngine;

public class DestroyTimer : MonoBehaviour {

    public float DestroyDelay;

	// Use this for initialization
	void Start () 
    {
        // Destroys the whole GameObject DestroyDelay seconds after Start.
        Destroy(this.gameObject, DestroyDelay);
	}
}
