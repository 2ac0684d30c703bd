using UnityEngine;

/// <summary>
/// A row of the bought lakes list: a lake row as in the favourites list, that sets itself up.
/// </summary>
public class BoughtLakeButton : FavoriteLakeButton
{
	public void SetupButton(Lake lakeIn)
	{
		lake = lakeIn;
		lakeLabel.text = lakeIn.Name + ", " + lakeIn.SimpleCityString;
		contentsLabel.text = AppLocalization.GetString("map_contains");
	}
}
