/*
 * Narrows a list item to fit the screen's aspect ratio. It shrinks the item's width by twice
 * baseOffset, moves the labels inward and the button back by baseOffset, and narrows the panel
 * clip. Landscape waits 0.4 s before measuring the screen.
 */
using UnityEngine;
using System.Collections;
using System;

public class ScaleLakeItem : MonoBehaviour
{
	public UILabel[] labels;
	public UIImageButton button;
	public float baseOffset = 0;
	public UIPanel myPanel;
	
	public void ScaleItemForScreen()
	{
		if (Screen.orientation == ScreenOrientation.Portrait)
		{
			baseOffsetCal();
			// DoScales recalculates the offset itself, so this earlier call only sets baseOffset
			// before the coroutine runs.
			StartCoroutine(DoScales(0));
		}
		else
		{
			StartCoroutine(DoScales(0.4f));
		}
	}

	/// <summary>
	/// 0.6666667 is the 640/960 ratio. On a 640x1136 screen: cameraScale ≈ 0.563,
	/// widthRatio ≈ 1.183, 640/widthRatio ≈ 540.9, baseOffset ≈ 49.6. Screens wider than 2:3 give a
	/// negative offset.
	/// </summary>
	public void baseOffsetCal()
	{
		float cameraScale = (float)Screen.width / Screen.height;
		float widthRatio = 0.6666667f / cameraScale;
		baseOffset = ((-1 * ((ScaleGUI.HorizontalMaxResolution / widthRatio) - ScaleGUI.HorizontalMaxResolution)) / 2);
	}

	IEnumerator DoScales(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		baseOffsetCal();
		
		// Each run applies the change again to the current scale, positions, line widths and clip,
		// so calling ScaleItemForScreen twice narrows the item twice.
		transform.localScale = new Vector3(transform.localScale.x - (baseOffset * 2), transform.localScale.y, 1);
		
		foreach (UILabel label in labels)
		{
			label.transform.localPosition = new Vector3(label.transform.localPosition.x + baseOffset, label.transform.localPosition.y, 0);
			// Label wrap width shrinks by the full width removed, rounded to a whole number.
			label.lineWidth -= Convert.ToInt32(baseOffset * 2);
		}
		
		button.transform.localPosition = new Vector3(button.transform.localPosition.x - baseOffset, button.transform.localPosition.y, 0);
		if (myPanel != null)
		{
			Vector4 panelClipping = myPanel.clipRange;
			panelClipping.z = panelClipping.z - (baseOffset * 2);
			myPanel.clipRange = panelClipping;
		}
	}
}
