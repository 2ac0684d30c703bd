/*
 * On click, buys the package of the LakePackageMenu three levels above this object, through
 * purchaser.
 */
using UnityEngine;

public class BuyPackageButton : MonoBehaviour {

    public LakePurchase purchaser;

    void OnClick ()
    {
        purchaser.PurchasePackage (transform.parent.transform.parent.transform.parent.GetComponent<LakePackageMenu>().lakePackage);
    }
}
