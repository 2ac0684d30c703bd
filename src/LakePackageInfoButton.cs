/*
 * On click hands its package to the package menu, then switches MainMenu to that menu.
 */
using UnityEngine;

public class LakePackageInfoButton : MonoBehaviour {
    
    public LakePackageResponse LakePackage;
    public LakePackageMenu menu;
    
    void OnClick(){
        // change menu state
        menu.lakePackage = LakePackage;
        MainMenu.Instance.GoToState(MainMenu.MenuState.LakePackageMenu);
    }
}
