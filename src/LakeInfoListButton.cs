/*
 * Opens a lake from a list: an owned lake goes to LakeMenu, any other to LakeSinglePurchaseMenu.
 * In both cases the menu gets the lake before MainMenu switches state, and the parent's pin anchor
 * is stored afterwards.
 */
using UnityEngine;

public class LakeInfoListButton : MonoBehaviour {
    
    public GameObject lakeMenuObject;
    public LakeSinglePurchaseMenu purchaseMenuObject;
    
    public Lake lake;
    
    void OnClick(){
        if(lake.UserHasLake){
            LakeMenu menu = lakeMenuObject.GetComponent<LakeMenu>();
            menu.lake = lake;
            MainMenu.Instance.GoToState(MainMenu.MenuState.LakeMenu);
            menu.LastLakePinButton = transform.parent.GetComponent<LakePinAnchor>();
        }else{
            LakeSinglePurchaseMenu menu = purchaseMenuObject.GetComponent<LakeSinglePurchaseMenu>();
            menu.lake = lake;
            MainMenu.Instance.GoToState(MainMenu.MenuState.LakeSinglePurchase);
            menu.LastLakePinButton = transform.parent.GetComponent<LakePinAnchor>();
        }
    }
    
}
