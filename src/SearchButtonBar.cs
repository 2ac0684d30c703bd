/*
 * Sizes the search bar for the screen and lets a tap on the bar select its text input. Awake adds
 * a trigger collider across the screen width to the input and widens the background sprite.
 * OnPress forwards a select message to the input when it is not already selected.
 */
using UnityEngine;

public class SearchButtonBar : MonoBehaviour
{
	public float heigt;
	public UIInput inputLabel;
	
	void Awake()
	{
		BoxCollider collider = inputLabel.gameObject.AddComponent<BoxCollider>();
		collider.center = new Vector3((Screen.width * 0.5f) - 27, -14, 0.5f);
		// The collider spans the full screen width, and its height is heigt.
		collider.extents = new Vector3(Screen.width * 0.5f, heigt * 0.5f, 0f);
		collider.isTrigger = true;

		Transform backgroundTrans = GetComponentInChildren<UISprite>().transform;
		Vector3 backgroundVec = backgroundTrans.localScale;
		// Uses the longer screen side, so the background covers the width in either orientation.
		if (Screen.width > Screen.height)
		{
			backgroundVec.x = Screen.width;
		}
		else
		{
			backgroundVec.x = Screen.height;
		}
		
		float cameraScale = (float)Screen.width / Screen.height;
		float widthRatio = 0.6666667f / cameraScale;
		// The same formula as ScaleLakeItem.baseOffsetCal without the final halving, so xOffset is
		// twice that baseOffset.
		float xOffset = ((-1 * ((ScaleGUI.HorizontalMaxResolution / widthRatio) - ScaleGUI.HorizontalMaxResolution)));

		// Subtracting xOffset makes the background narrower when xOffset is positive and wider
		// when it is negative.
		backgroundTrans.localScale = new Vector3(backgroundVec.x - xOffset, backgroundTrans.localScale.y, 0);
	}

	void OnPress()
	{
		if (!inputLabel.selected)
		{
			inputLabel.gameObject.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
		}
	}
}
