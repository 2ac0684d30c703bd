/*
 * Switches to the lake map menu, starts loading the lake shown in the lake menu, and points the
 * map's back button at state.
 */
using UnityEngine;

public class OpenLakeButton : MonoBehaviour
{
	public LakeMenu menu;
	public SimpleMenuButton lakeBackButton;
	public MainMenu.MenuState state;

	void OnClick()
	{
		MainMenu.Instance.GoToState(MainMenu.MenuState.LakeMapMenu);
		StartCoroutine(LakeManager.Instance.LoadLake(menu.lake.Id));
		lakeBackButton.toState = state;
	}
}
