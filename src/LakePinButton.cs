using UnityEngine;

/// <summary>
/// The button in the pin pop-up. A click opens the lake as a list's info button does; it sits
/// directly under the LakePinAnchor.
/// </summary>
public class LakePinButton : LakeInfoListButton
{
	public DisplayLakes lakeDisplayer;

	public bool IsActive
	{
		get { return transform.parent.gameObject.activeSelf; }
	}

	/// <summary>
	/// Closes the pop-up and shows the selected pin again.
	/// </summary>
	public void DeSelect()
	{
		if (lakeDisplayer.lastSmallPinButton != null)
			lakeDisplayer.lastSmallPinButton.ResetBackground();
		lakeDisplayer.lastSmallPinButton = null;
		lakeDisplayer.displayingLake = null;
		transform.parent.gameObject.SetActive(false);
	}
}
