/*
 * Fills a package row: it hands the package to its info button, names the lakes known to
 * LakeManager, and prices it in DKK when the server language is "da", otherwise in EUR.
 */
using UnityEngine;

public class LakePackageButton : MonoBehaviour {
    
    public UILabel headerLabel, contentLabel, priceLabel;
    public LakePackageInfoButton lakeInfoButton;
    
	public void SetupButton(LakePackageResponse package) {
        lakeInfoButton.LakePackage = package;
        // fill inn info
        headerLabel.text = package.name;
        
        // get lakes
        string containsString = AppLocalization.GetString("package_contents");
        // Compares each package id with every known lake; ids that match no lake add nothing.
        foreach(LakeIdReponse idLake in package.lakes){
            foreach(Lake l in LakeManager.Instance.Lakes){
                if(l.Id == idLake.id){
                    containsString += (l.Name + ", ");
                }
            }
        }
        
        // Removes the trailing ", " after the last name; with no matches only the prefix remains.
        contentLabel.text = containsString.EndsWith(", ") ? containsString.Substring(0,containsString.Length - 2) : containsString;
        if(AppLocalization.ServerLanguage == "da")
            priceLabel.text = AppLocalization.GetString("package_price") + package.price_dkk + AppLocalization.GetString("package_currency");
        else
            priceLabel.text = AppLocalization.GetString("package_price") + package.price_eur + AppLocalization.GetString("package_currency");
        
    }
}
