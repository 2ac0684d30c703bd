/*
 * Closes the current pop-up through the shared PopUpBuilder instance when clicked.
 */
using UnityEngine;

public class PopUpButton : MonoBehaviour
{
	void OnClick()
	{
		PopUpBuilder.get.ClosePopUp();
	}
}
