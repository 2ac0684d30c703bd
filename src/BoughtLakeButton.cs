using UnityEngine;

/// <summary>
/// A row of the bought lakes list. Its lake is the one the row's open button opens.
/// </summary>
public class BoughtLakeButton : MonoBehaviour
{
	public UILabel lakeLabel;
	public UILabel contentsLabel;
	public OpenLake lakeButton;

	public Lake lake
	{
		get { return lakeButton.lake; }
		set { lakeButton.lake = value; }
	}

	public void SetupButton(Lake lakeIn)
	{
		lake = lakeIn;
		lakeLabel.text = lakeIn.Name + ", " + lakeIn.SimpleCityString;
		contentsLabel.text = AppLocalization.GetString("map_contains");
	}
}
