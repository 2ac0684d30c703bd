/*
 * Fills the package window from lakePackage: name, price and savings in kroner or euros depending
 * on the server language, localized labels, the lakes in the package and a fixed feature list. The
 * window is refilled on enable and through LoadWindowInfo.
 */
using UnityEngine;
using System.Collections;

public class LakePackageMenu : MonoBehaviour {

    public LakePackageResponse lakePackage;

    public UILabelAppLocale[] Labels;
    public UILabel packageTitleLabel;
    public UILabel packageContentsLabel;    
    public UILabel packagePriceLabel;
    
    public UILabel packageContentsDecsLabel;

    public UILabel packageSavedLabel;

    void OnEnable () {        
        StartCoroutine(SetWindowInfo());
    }

    public void LoadWindowInfo ()
    {
        StartCoroutine(SetWindowInfo());
    }

    private IEnumerator SetWindowInfo ()
    {
        packageTitleLabel.text = lakePackage.name;

        // The Danish server language shows DKK prices with " kr."; any other language shows EUR.
        if (AppLocalization.ServerLanguage == "da") {
            packagePriceLabel.text = AppLocalization.GetString ("package_price") + lakePackage.price_dkk + " kr.";
            packageSavedLabel.text = AppLocalization.GetString ("package_saved") + ": " + savedAmount () + " kr.";
        } else {
            packagePriceLabel.text = AppLocalization.GetString ("package_price") + lakePackage.price_eur + "€";
            packageSavedLabel.text = AppLocalization.GetString ("package_saved") + ": " + savedAmount () + "€";
        }
        

        foreach (UILabelAppLocale uiAppString in Labels) {
            uiAppString.UILabel.text = AppLocalization.GetString (uiAppString.AppLocaleString);
        }

        string contents = string.Empty;

        // Lines follow the package's lake order; an id with no matching lake in LakeManager adds
        // no line.
        foreach (LakeIdReponse lakeId in lakePackage.lakes) {
            foreach (Lake lake in LakeManager.Instance.Lakes) {
                if (lake.Id == lakeId.id) {
                    contents += "●" + " " + lake.Name + ", " + lake.SimpleCityString + "\n";
                }
            }
        }

        packageContentsLabel.text = contents;
        packageContentsDecsLabel.text = "●" + " " + AppLocalization.GetString("lake_depthmap_lakepanel") + "\n" + "●" + " " + AppLocalization.GetString("lake_species_lakepanel") + "\n" + "●" + " " + AppLocalization.GetString("lake_creeks_lakepanel");

                   
        yield return null;
    }

    /// <summary>
    /// Returns the single-lake price times the package's lake count, minus the package price.
    /// Example: three lakes at 19.00 kr. with price_dkk 45 give 57 - 45 = 12. A package that costs
    /// more than its lakes gives a negative amount.
    /// </summary>
    private float savedAmount ()
    {
        float singleLakePriceWithoutVAT;
        float savedAmount;

        if (AppLocalization.ServerLanguage != "da") {
            singleLakePriceWithoutVAT = 2.69f;
            savedAmount = System.Convert.ToSingle (lakePackage.price_eur) - singleLakePriceWithoutVAT * lakePackage.lakes.Length;
        } else {
            singleLakePriceWithoutVAT = 19.00f;
            savedAmount = System.Convert.ToSingle (lakePackage.price_dkk) - singleLakePriceWithoutVAT * lakePackage.lakes.Length;
        }
               
        return (-1f) * savedAmount;
    }
}
