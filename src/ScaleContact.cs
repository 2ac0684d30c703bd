/*
 * At Start, fits the contact panel to the screen's aspect ratio with the same offset formula as
 * FixUILabels. The offset is computed once and applied to the child sprite, the child label and
 * the panel's clip range.
 */
using UnityEngine;

public class ScaleContact : MonoBehaviour {

    // Use this for initialization
	void Start () {
        float screenRatio = (float)Screen.width / Screen.height;
        float widthRatio = (1f/1.5f)/screenRatio;

        // The offset is zero on a 2:3 screen. It is positive on narrower screens, which shrinks
        // the sprite's x scale and the label width by twice the offset.
        float lastOffset = (-1*((ScaleGUI.HorizontalMaxResolution/widthRatio)-ScaleGUI.HorizontalMaxResolution))*0.5f;

        UILabel label = this.GetComponentInChildren<UILabel>();
        UISprite sprite = this.GetComponentInChildren<UISprite>();

        sprite.transform.localScale = new Vector3(sprite.transform.localScale.x - lastOffset * 2, sprite.transform.localScale.y, 1);
        label.lineWidth -= System.Convert.ToInt32 (lastOffset * 2);
        label.transform.localPosition = new Vector3(label.transform.localPosition.x + lastOffset, label.transform.localPosition.y,0);

        // Moving and extending the swipe dettection panel
        UIPanel panel = this.GetComponent<UIPanel>();
        Vector4 range = panel.clipRange;
        // The z component of the clip range is reduced by twice the offset, the same amount as the
        // sprite's x scale.
        range.z -= (lastOffset * 2);
        panel.clipRange = range;
                        
        
	}	
}
