/*
 * Base of the purchase tab menus: it localizes the title and tab captions and shifts labels and
 * tab buttons once to fit the screen's aspect ratio. Scaling runs in a coroutine that waits 0.05 s
 * before calling CheckScale, started from Start and from every later OnEnable. The itemsHaveScaled
 * flag stops repeated enables from shifting the layout again, and subclasses use baseOffset and
 * tabBaseOffset for their own layout.
 */
using System.Collections;
using UnityEngine;

public class LakeBuyBehavoir : MonoBehaviour {
       
    public UILabel menuTitle;
    public ScaleLakeItem itemScaler;
    public UILabel[] labels;
    public UIImageButton[] tabButtons;
    bool itemsHaveScaled = false;
    /// <summary>
    /// True until Start runs, so the OnEnable that Unity calls before the first Start does not
    /// start a second coroutine.
    /// </summary>
    bool firstRunParent = true;
    protected float baseOffset, tabBaseOffset;

    public void Start(){
        StartCoroutine(DoScaleItems());
        // set localization variables
        menuTitle.text = AppLocalization.GetString("menu-LakePurchase");
        firstRunParent = false;         
    }
    
    public void OnEnable(){
        if(!firstRunParent)
            StartCoroutine(DoScaleItems());
    }
    
    /// <summary>
    /// With HorizontalMaxResolution 640 on a 9:16 screen: cameraAspect = 0.6667 / 0.5625 ≈ 1.185,
    /// so baseOffset ≈ (640 − 540) / 2 = 50 and tabBaseOffset ≈ 33. A 2/3 aspect gives 0, and a
    /// wider screen gives negative offsets.
    /// </summary>
    protected void baseOffsetCal(){
        float screenAspect = (float)Screen.width / Screen.height;
        float cameraAspect = 0.6666667f / screenAspect;
        baseOffset = ((-1f * (ScaleGUI.HorizontalMaxResolution / cameraAspect)) + ScaleGUI.HorizontalMaxResolution) * 0.5f;	
        tabBaseOffset = baseOffset * 0.6666667f;
    }
    
    protected void CheckScale(){
        if(!itemsHaveScaled){
            baseOffsetCal();
            // scale pin list
            if(itemScaler != null)
                itemScaler.ScaleItemForScreen();
            // scale labels
            foreach(UILabel l in labels)
                l.transform.localPosition = new Vector3(l.transform.localPosition.x + baseOffset,l.transform.localPosition.y,0);
                
            // scale tab buttons    
            string[] labelText = {"buytab-period","buytab-single","buytab-package"};
            // labelText holds three keys, so tabButtons may hold at most three entries.
            for(int i = 0; i < tabButtons.Length; i++){
                // Tab i moves left by i × tabBaseOffset because every tab before it lost
                // tabBaseOffset of width. Its background, collider and label width shrink by the
                // same amount, and the label shifts by half of it.
                tabButtons[i].transform.localPosition = new Vector3(tabButtons[i].transform.localPosition.x - (tabBaseOffset * i),tabButtons[i].transform.localPosition.y,0);
                Transform bg = tabButtons[i].transform.FindChild("Background");
                bg.localScale = new Vector3(bg.localScale.x - tabBaseOffset, bg.localScale.y ,0);
                BoxCollider bc = tabButtons[i].GetComponent<BoxCollider>();
                bc.size = new Vector3(bc.size.x - tabBaseOffset, bc.size.y ,bc.size.z);
                UILabel tl = tabButtons[i].transform.FindChild("Label").GetComponent<UILabel>();
                tl.lineWidth -= (int)tabBaseOffset;
                tl.transform.localPosition = new Vector3(tl.transform.localPosition.x - (tabBaseOffset * 0.5f), tl.transform.localPosition.y, tl.transform.localPosition.z);
                tl.text = AppLocalization.GetString(labelText[i]);
            }
        }
        // Set outside the check, so every later call does nothing.
        itemsHaveScaled = true;
    }
    
    IEnumerator DoScaleItems(){
        // wait to hack around ngui internals
        yield return new WaitForSeconds(0.05f);
        CheckScale();
    }   
}
