/*
 * Opens the lake menu for this list item's lake, unless the item's title shows the "nothing
 * bought" or "syncing" placeholder text.
 */
using UnityEngine;

public class OpenLake : MonoBehaviour
{
	public Lake lake;
	public GameObject lakeMenuObject;
	public GameObject lakeMenuBuyObject;
	public MainMenu.MenuState myState;
	
	void Start ()
	{
		transform.FindChild("Label").GetComponent<UILabel>().text = AppLocalization.GetString("menu-open-lake");
	}

	void OnClick()
	{
		string titleString = transform.parent.FindChild("TitleLabel").GetComponent<UILabel>().text;
		// The placeholder rows use the same item layout, so their title text is the only thing
		// that tells them apart from a real lake.
		if (titleString != AppLocalization.GetString("no_bought_found") && titleString != AppLocalization.GetString("bought_syncing"))
		{
			LakeMenu menu = lakeMenuObject.GetComponent<LakeMenu>();
			menu.lake = lake;
			// Makes the lake menu's back button return to the state this item belongs to.
			menu.backButton.toState = myState;
			MainMenu.Instance.GoToState(MainMenu.MenuState.LakeMenu);
		}
	}
}
