/*
 * Passes a subscription button's type to BuySubscription when clicked. On start the MonthX1 button
 * moves down and the Year button moves up by 0.08 world units. Every enable hides the MonthX3 and
 * MonthX6 buttons.
 */
using UnityEngine;

public class SubScriptionButton : MonoBehaviour {

    public BuySubscription.SubscriptionType type;

    void Start ()
    {
        switch (type)
        {
            case BuySubscription.SubscriptionType.MonthX1:
                transform.position += Vector3.down * 0.08f;
                break;
            case BuySubscription.SubscriptionType.Year:
                transform.position += Vector3.up * 0.08f;
                break;
        }
	}

    void OnEnable()
    {
        switch (type)
        {
            case BuySubscription.SubscriptionType.MonthX3:
                gameObject.SetActive(false);
                break;
            case BuySubscription.SubscriptionType.MonthX6:
                gameObject.SetActive(false);
                break;
        }
    }

    public void OnClick()
    {
        BuySubscription.get.SelectSubscription(type);
    }

}
