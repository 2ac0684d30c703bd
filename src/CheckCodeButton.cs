/*
 * Checks an entered code on click by lowercasing the input and comparing it with a fixed code
 * word. A match grants a free period and refreshes the subscription menu; otherwise a failure text
 * is shown. Either way the result panel opens and this button's parent hides.
 */
using System;
using UnityEngine;

public class CheckCodeButton : MonoBehaviour {
    
    public LakePurchase purchaser;
    public UIInput codeInput;
    public GameObject codeResultMenu;
    public UILabel textLabel;
    public UILabel buttonLabel;
    
    void OnClick(){
        if(codeInput.text.ToLower() == "fisk"){
            codeResultMenu.SetActive(true);
            purchaser.GetFreePeriodFromCode();
            // Must follow GetFreePeriodFromCode so the menu reads the new free-period flags.
            BuySubscription.get.SetupSubscriptionMenu();
            textLabel.text = AppLocalization.GetString("code-success-text");
            buttonLabel.text = AppLocalization.GetString("code-okbutton-text");
            gameObject.transform.parent.gameObject.SetActive(false);
        }else{
            codeResultMenu.SetActive(true);
            textLabel.text = AppLocalization.GetString("code-fail-text");
            buttonLabel.text = AppLocalization.GetString("code-okbutton-text");
            gameObject.transform.parent.gameObject.SetActive(false);
        }
    }
}
