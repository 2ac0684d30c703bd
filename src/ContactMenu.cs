/*
 * Fills the contact title and contacts labels from localized strings once, at Start.
 */
using UnityEngine;

public class ContactMenu : MonoBehaviour {    
    public UILabel contactTitleLabel;
    public UILabel contactsLabel;

    void Start () {        
        contactTitleLabel.text = AppLocalization.GetString("app_support_title");
        contactsLabel.text = AppLocalization.GetString("app_support");

    }
}
