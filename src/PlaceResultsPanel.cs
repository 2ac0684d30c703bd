using UnityEngine;

public class PlaceResultsPanel : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
		// Starts the panel half a screen width to the right. Only x changes; y is kept and z is
		// forced to 0.
		transform.localPosition = new Vector3(Screen.width * 0.5f, transform.localPosition.y, 0);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
