/*
 * Forwards a click on the toggle's background to ToggleButton.ClickToogle.
 */
using UnityEngine;

public class ToggleButtonBackground : MonoBehaviour
{
    public ToggleButton toggleButton;

    void OnClick()
    {
        toggleButton.ClickToogle();
    }
}
