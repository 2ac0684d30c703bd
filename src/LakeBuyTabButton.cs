/*
 * On click asks the shared LakeBuyMenu to show this tab's configured panel.
 */
using UnityEngine;

public class LakeBuyTabButton : MonoBehaviour {
    
    public LakeBuyMenu.BuyMenuState state;
    
    void OnClick(){
        LakeBuyMenu.get.GoToState(state);
    }
}
