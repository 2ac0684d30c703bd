/*
 * Menu button that goes to toState and labels itself with the localized text for "menu-" plus the
 * state's enum name, for example "menu-LakeMenu".
 */
using UnityEngine;

public class SimpleMenuButton : MonoBehaviour
{
	public MainMenu.MenuState toState;
	public MainMenu menu;
	
	void Start ()
	{
		UILabel label = GetComponentInChildren<UILabel>();
		if (label != null)
		{
			label.text = AppLocalization.GetString("menu-" + toState.ToString());
		}
	}

	/// <summary>
	/// Calling this after changing toState keeps the label in step, because Start sets it only
	/// once.
	/// </summary>
	public void SetupLabel ()
	{
		UILabel label = GetComponentInChildren<UILabel>();
		if (label != null)
		{
			label.text = AppLocalization.GetString("menu-" + toState.ToString());
		}
	}
	
	void OnClick()
	{
		menu.GoToState(toState);
	}
}
