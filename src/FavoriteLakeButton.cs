using UnityEngine;

/// <summary>
/// A lake row of the favourites list. Its lake is the one the row's open button opens.
/// </summary>
public class FavoriteLakeButton : MonoBehaviour
{
	public UILabel lakeLabel;
	public UILabel contentsLabel;
	public OpenLake lakeButton;

	public Lake lake
	{
		get { return lakeButton.lake; }
		set { lakeButton.lake = value; }
	}
}
