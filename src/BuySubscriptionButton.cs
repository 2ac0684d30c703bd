/*
 * Buy button of the subscription menu: each enable waits frame by frame until the menu leaves
 * NotInitialized, then hides the button during a free period; clicks call DoBuySubscription.
 */
using UnityEngine;
using System.Collections;

public class BuySubscriptionButton : MonoBehaviour {
    public BuySubscription subscriptionMenu;
    
    void OnEnable(){
        StartCoroutine(setupButton());
    }
    
    IEnumerator setupButton(){
        while(subscriptionMenu.state == BuySubscription.State.NotInitialized)
            yield return null;
        
        if(subscriptionMenu.state == BuySubscription.State.OnFreePeriod)
            gameObject.SetActive(false);
    }
    
    void OnClick(){
        subscriptionMenu.DoBuySubscription();
    }   
}
