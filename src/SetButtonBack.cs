using UnityEngine;

public class SetButtonBack : MonoBehaviour
{
	public SimpleMenuButton backButton;
	public MainMenu.MenuState myState;
	
	/// <summary>
	/// Only changes where the shared back button leads, and its label with it; it does not navigate.
	/// </summary>
	void OnClick()
	{
		backButton.toState = myState;
		backButton.SetupLabel();
	}
}
