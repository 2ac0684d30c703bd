/*
 * Shows the map display through LakeManager while this menu is active, and hides it again on
 * disable, deselecting any active lake pin.
 */
using UnityEngine;

public class MapMenu : MonoBehaviour
{
    public LakePinButton lakePinButton;
    public bool isLoadingLake;

    void OnEnable()
    {
        LakeManager.Instance.ShowMapsDisplay(true, isLoadingLake);
    }

    void OnDisable()
    {
        LakeManager.Instance.ShowMapsDisplay(false, isLoadingLake);
        if (lakePinButton.IsActive)
            lakePinButton.DeSelect();
    }
}
