using UnityEngine;

public class SetButtonBack : MonoBehaviour
{
	public SimpleMenuButton backButton;
	public MainMenu.MenuState myState;
	
	/// <summary>
	/// Only changes where the shared back button leads; it does not navigate.
	/// </summary>
	void OnClick()
	{
		backButton.toState = myState;
	}
}
