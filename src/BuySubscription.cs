/*
 * Drives the subscription tab of the lake purchase screen. It shifts its widgets once to fit the
 * screen's aspect ratio. On every enable it reads the LakePurchase flags to pick one of three
 * display states, fills the title, info and button labels, and dims or brightens the four period
 * options. A static instance set in Awake lets other scripts reach it and re-run
 * SetupSubscriptionMenu, and State stays NotInitialized until that method first runs, which
 * BuySubscriptionButton waits on. SelectSubscription tracks one ticked option and records its
 * SubscriptionType, which DoBuySubscription passes to LakePurchase.
 */
using UnityEngine;

public class BuySubscription : LakeBuyBehavoir {
          
    /// <summary>
    /// Set in Awake, so the get property returns whichever instance woke last.
    /// </summary>
    static BuySubscription instance;
    public LakePurchase lakePurcase;
    
    /// <summary>
    /// SetupSubscriptionMenu sets one of the last three values in each of its branches; none of
    /// them sets NotInitialized, so it only holds before that method first runs.
    /// </summary>
    public enum State{
        NotInitialized,         // inital
        OnFreePeriod,           // has active free period
        ExpiredFreePeriod,      // has no active free period
        HasPurchasedPeriod      // has precisely that
    }
    
    /// <summary>
    /// LockCheckBoxes and SelectSubscription map MonthX1, MonthX3, MonthX6 and Year to checkBoxes
    /// indexes 0 to 3, so checkBoxes must follow this order.
    /// </summary>
    public enum SubscriptionType{
        MonthX1,
        MonthX3,
        MonthX6,
        Year    
    }
    
    /// <summary>
    /// Defaults to MonthX1, which agrees with selectedSubscriptionIndex defaulting to 0;
    /// SelectSubscription keeps the two in step.
    /// </summary>
    public SubscriptionType selectedSubscription;
    public UICheckbox[] checkBoxes;
    
    public UISprite background;
    public UILabel infoTitle, infoTop, infoBottom, infoSubscription;
    public UILabel checkBox1, checkBox2,checkBox3, checkBox4; 
    public UILabel buyButton;
    int selectedSubscriptionIndex;
    public Transform tabLineRight;
    
    State currentState = State.NotInitialized;
    
    public static BuySubscription get{
        get{
            return instance;
        }
    }
    
    public State state{
        get{
            return currentState;
        }         
    }
    
    void Awake(){
        instance = this;
    }
    
    /// <summary>
    /// Calls the hidden base Start first, which starts the delayed base scaling coroutine and sets
    /// the title. It computes baseOffset itself because the base CheckScale runs only after that
    /// delay, and until then the offsets would still be zero.
    /// </summary>
    new public void Start(){
        base.Start();
        baseOffsetCal();
        // tabBaseOffset is two thirds of baseOffset; on a screen wider than the reference aspect
        // both are negative, so this line moves right instead of left.
        tabLineRight.localPosition = new Vector3(tabLineRight.localPosition.x - tabBaseOffset, tabLineRight.localPosition.y,0);
        for(int i = 0; i < checkBoxes.Length; i++){
            checkBoxes[i].transform.localPosition = new Vector3(checkBoxes[i].transform.localPosition.x - baseOffset, checkBoxes[i].transform.localPosition.y,0);    
        }
        infoTop.lineWidth -= (int)(baseOffset * 2);
        infoBottom.lineWidth -= (int)(baseOffset * 2);
        infoSubscription.lineWidth -= (int)(baseOffset * 2);
        infoSubscription.text = AppLocalization.GetString("info_subscription_choices");
        // The background loses 2 × baseOffset of width to match the info labels narrowed above,
        // while each checkbox label's parent below moves left by only 5% of baseOffset.
        background.transform.localScale = new Vector3(background.transform.localScale.x -(baseOffset*2), background.transform.localScale.y,1);
        
        (checkBox1.transform.parent).transform.localPosition = new Vector3((checkBox1.transform.parent).transform.localPosition.x - (baseOffset * 0.05f), (checkBox1.transform.parent).transform.localPosition.y,0);
        checkBox1.text = AppLocalization.GetString("period_checkbox_1");
        (checkBox2.transform.parent).transform.localPosition = new Vector3((checkBox2.transform.parent).transform.localPosition.x - (baseOffset * 0.05f),(checkBox2.transform.parent).transform.localPosition.y,0);
        checkBox2.text = AppLocalization.GetString("period_checkbox_2");
        (checkBox3.transform.parent).transform.localPosition = new Vector3((checkBox3.transform.parent).transform.localPosition.x - (baseOffset * 0.05f),(checkBox3.transform.parent).transform.localPosition.y,0);
        checkBox3.text = AppLocalization.GetString("period_checkbox_3");
        (checkBox4.transform.parent).transform.localPosition = new Vector3((checkBox4.transform.parent).transform.localPosition.x - (baseOffset * 0.05f),(checkBox4.transform.parent).transform.localPosition.y,0);
        checkBox4.text = AppLocalization.GetString("period_checkbox_4");
    }
    
    /// <summary>
    /// Unity calls OnEnable before Start on first activation, so the base skips its coroutine then
    /// (Start starts it), yet the texts are already filled here. Re-enabling re-reads the purchase
    /// state each time, so changes made while hidden show up.
    /// </summary>
    new public void OnEnable(){
        base.OnEnable();
        SetupSubscriptionMenu();
    }
    
    /// <summary>
    /// With a purchased, unexpired subscription it opens a fixed external URL instead of buying
    /// again; otherwise it asks LakePurchase to buy selectedSubscription.
    /// </summary>
    public void DoBuySubscription(){
        if(lakePurcase.hasPurchasedSubscription && !lakePurcase.hasExpiredSubscription)
            Application.OpenURL("https://buy.itunes.apple.com/WebObjects/MZFinance.woa/wa/manageSubscriptions");
        else
            lakePurcase.BuySubscription(selectedSubscription);
    }
    
    /// <summary>
    /// Branches are tested in order, so a free period together with a period purchase takes
    /// precedence over an active subscription; every other case ends in ExpiredFreePeriod with
    /// labels at full white.
    /// </summary>
    public void SetupSubscriptionMenu(){
        // check state
        if(lakePurcase.isOnFreePeriod && lakePurcase.hasPeriodPurchase){
            currentState = State.OnFreePeriod;
            buyButton.text = AppLocalization.GetString("buy_lake");
            infoTitle.text = AppLocalization.GetString("period_info_title_free");
            infoTop.text = AppLocalization.GetString("period_info_top_free");
            // Yields "<free text> 12 <days text>" for 12 days left, joined by single spaces.
            infoBottom.text = AppLocalization.GetString("period_info_bottom_free") + " " + lakePurcase.daysLeftOnPeriod.ToString() + " " + AppLocalization.GetString("period_info_bottom_free_days");
            // reset checkboxes
            checkBoxes[selectedSubscriptionIndex].isChecked = false;
            // Lerp from white (1,1,1,1) toward clear (0,0,0,0) at 0.3 gives (0.7,0.7,0.7,0.7), a
            // grey at 70% opacity.
            checkBox1.color = Color.Lerp( Color.white, Color.clear, 0.3f);
            checkBox2.color = Color.Lerp( Color.white, Color.clear, 0.3f);
            checkBox3.color = Color.Lerp( Color.white, Color.clear, 0.3f);
            checkBox4.color = Color.Lerp( Color.white, Color.clear, 0.3f);
            infoSubscription.color = Color.Lerp( Color.white, Color.clear, 0.3f);
        }
        // select and lock subscribtion
        else if(lakePurcase.hasPurchasedSubscription && !lakePurcase.hasExpiredSubscription){
            LockCheckBoxes();
            buyButton.text = AppLocalization.GetString("period_info_button");
            currentState = State.HasPurchasedPeriod;
            infoTitle.text = AppLocalization.GetString("period_info_title_bought");
            infoTop.text = AppLocalization.GetString("period_info_top_bought");
            infoBottom.text = AppLocalization.GetString("period_info_bottom_bought");
            // reset checkboxes
            checkBox1.color = Color.Lerp( Color.white, Color.clear, 0.3f);
            checkBox2.color = Color.Lerp( Color.white, Color.clear, 0.3f);
            checkBox3.color = Color.Lerp( Color.white, Color.clear, 0.3f);
            checkBox4.color = Color.Lerp( Color.white, Color.clear, 0.3f);
            infoSubscription.color = Color.Lerp( Color.white, Color.clear, 0.3f);
        }
        else{
            // Also reached during a free period without a period purchase, since the first branch
            // needs both flags.
            currentState = State.ExpiredFreePeriod;
            buyButton.text = AppLocalization.GetString("buy_lake");
            infoTitle.text = AppLocalization.GetString("period_info_title_buy");
            infoTop.text = AppLocalization.GetString("period_info_top_buy");
            infoBottom.text = AppLocalization.GetString("period_info_bottom_buy");
            checkBox1.color = Color.white;
            checkBox2.color = Color.white;
            checkBox3.color = Color.white;
            checkBox4.color = Color.white;
            infoSubscription.color = Color.white;
        }
    }
    
    /// <summary>
    /// Ticks only the box for purchasedSubscriptionType and unticks the other three; a value
    /// outside the four types changes nothing. Needs at least four entries in checkBoxes.
    /// </summary>
    private void LockCheckBoxes(){
        switch(lakePurcase.purchasedSubscriptionType){
            case SubscriptionType.MonthX1:
                checkBoxes[0].isChecked = true;
                checkBoxes[1].isChecked = false;
                checkBoxes[2].isChecked = false;
                checkBoxes[3].isChecked = false;
                break;
            case SubscriptionType.MonthX3:
                checkBoxes[0].isChecked = false;
                checkBoxes[1].isChecked = true;
                checkBoxes[2].isChecked = false;
                checkBoxes[3].isChecked = false;
                break;
            case SubscriptionType.MonthX6:
                checkBoxes[0].isChecked = false;
                checkBoxes[1].isChecked = false;
                checkBoxes[2].isChecked = true;
                checkBoxes[3].isChecked = false;
                break;
            case SubscriptionType.Year:
                checkBoxes[0].isChecked = false;
                checkBoxes[1].isChecked = false;
                checkBoxes[2].isChecked = false;
                checkBoxes[3].isChecked = true;
                break;
            default:
                break;
        }
    }
    
    /// <summary>
    /// Without a period purchase, picking a new type unticks the old box and stores the new index
    /// and type (MonthX1 to Year: checkBoxes[0] unticked, index 3). Picking the current type sets
    /// its box ticked again, so it cannot be cleared. With an active purchased subscription, the
    /// ticks return to the purchased type; otherwise the clicked type's box is unticked.
    /// </summary>
    public void SelectSubscription(SubscriptionType subscription){
        if(!lakePurcase.hasPeriodPurchase){
            if(selectedSubscription != subscription){
                // reset old
                checkBoxes[selectedSubscriptionIndex].isChecked = false;      
                // set new
                switch(subscription){
                    case SubscriptionType.MonthX1:
                        selectedSubscriptionIndex = 0;
                        break;
                    case SubscriptionType.MonthX3:
                        selectedSubscriptionIndex = 1;
                        break;
                    case SubscriptionType.MonthX6:
                        selectedSubscriptionIndex = 2;
                        break;
                    case SubscriptionType.Year:
                        selectedSubscriptionIndex = 3;
                        break;
                    default:
                        break;
                }
                selectedSubscription = subscription;
            }else 
                checkBoxes[selectedSubscriptionIndex].isChecked = true;
            
        }else if(lakePurcase.hasPurchasedSubscription && !lakePurcase.hasExpiredSubscription){
            LockCheckBoxes();
        }else{
            switch(subscription){
                    case SubscriptionType.MonthX1:
                        checkBoxes[0].isChecked = false;
                        break;
                    case SubscriptionType.MonthX3:
                        checkBoxes[1].isChecked = false;
                        break;
                    case SubscriptionType.MonthX6:
                        checkBoxes[2].isChecked = false;
                        break;
                    case SubscriptionType.Year:
                        checkBoxes[3].isChecked = false;
                        break;
                    default:
                        break;
                }
        }
    }
}
