/*
 * Fills one lake row: both this item and its info button get the lake, and the header shows name
 * and city.
 */
using UnityEngine;

public class LakeListItem : MonoBehaviour {
    public Lake lake;
    
    public LakeInfoListButton infoButton;
    
    public UILabel headerLabel;
    public UILabel contentLabel;
    public UILabel priceLabel;
    public UILabel openButtonLabel;
    
	public void SetupButton(Lake lakeIn){
        infoButton.lake = lakeIn;
        lake = lakeIn;
        headerLabel.text = lake.Name + ", " + lake.SimpleCityString;

        // Unowned lakes also get the owned-map texts whenever MainMenu is in any state other than
        // LakePurchase, so info and price texts appear only on the purchase screen.
        if(lake.UserHasLake || (MainMenu.Instance.state != MainMenu.MenuState.LakePurchase)){
            openButtonLabel.text = AppLocalization.GetString("open_bought_map");
            priceLabel.text = AppLocalization.GetString("lake_purchased_already");
        }else{ 
            openButtonLabel.text = AppLocalization.GetString("lake_info");
            priceLabel.text = AppLocalization.GetString("lake_price");
        }
        
        contentLabel.text = AppLocalization.GetString("map_contains");
    }
}
