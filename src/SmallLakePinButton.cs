/*
 * Small map pin for one lake. A click selects it and opens the large pin anchor with this lake's
 * data. It then hides itself until another pin's click calls ResetBackground on it.
 */
using UnityEngine;

public class SmallLakePinButton : MonoBehaviour
{
	public Lake lake;
	public LakePinAnchor lakePinAnchor;
	public UILakeSprite lakeSpite;
	public UILabel lakeLabel;
	
	public LakePinButton button;
	public DisplayLakes lakeDisplayer;
	
	void OnClick()
	{
		//This is done to make sure only one is selected at any one time!
		if (lakeDisplayer.lastSmallPinButton != null)
		{
			lakeDisplayer.lastSmallPinButton.ResetBackground();
		}
		lakeDisplayer.displayingLake = lake;
		lakeDisplayer.lastSmallPinButton = this;
		
		lakePinAnchor.gameObject.SetActive(true);
	
		lakePinAnchor.LakeWorldPosition = lake.WorldPosition;
		// Resetting first makes the scale tween play from the start even if it was already shown.
		lakePinAnchor.GetComponent<TweenScale>().Reset();
		lakePinAnchor.GetComponent<TweenScale>().Play(true);
		
		lakeSpite.lake = lake;
		lakeLabel.text = lake.Name;
		
		button.lake = lake;
		
		
		// Hiding also turns off the collider and button, so the selected pin cannot be clicked
		// again until it is reset.
		this.Hide();
	}
	
	public void Hide()
	{
		GetComponentInChildren<UISprite>().color = Color.clear;
		collider.enabled = false;
		GetComponent<UIImageButton>().enabled = false;
	}

	public void ResetBackground()
	{
		GetComponentInChildren<UISprite>().color = Color.white;
		collider.enabled = true;
		GetComponent<UIImageButton>().enabled = true;
	}
}
