using UnityEngine;
using System;

public class ScaleNewsPiece : MonoBehaviour {

    public void Start()
    {
        DoScale();
    }

    public void DoScale()
    {
        // This scales against a 2:3 portrait layout 640 units wide. The offset is half the width
        // difference. At 9:16 (ratio 0.5625), scaleXratio is about 1.185 and the offset is about
        // 50, so the sprite and lines shrink by 100 and the labels shift 50 to the right.
        float ratio = (float)Screen.width / Screen.height;
        float scaleXratio = 0.6666667f / ratio;

        float baseOffset = ((-1 * (ScaleGUI.HorizontalMaxResolution / scaleXratio)) + ScaleGUI.HorizontalMaxResolution) * 0.5f;

        UISprite NGUISprite = GetComponentInChildren<UISprite>();

        NGUISprite.transform.localScale = new Vector3(NGUISprite.transform.localScale.x - (baseOffset * 2), NGUISprite.transform.localScale.y, 1);

        // Needs children named exactly "ContentsLabel" and "TitleLabel". lineWidth is cut by the
        // same width as the sprite.
        UILabel label = transform.FindChild("ContentsLabel").GetComponent<UILabel>();
        label.lineWidth -= Convert.ToInt32(baseOffset * 2);
        label.transform.localPosition = new Vector3(label.transform.localPosition.x + baseOffset, label.transform.localPosition.y, 0);

        label = transform.FindChild("TitleLabel").GetComponent<UILabel>();
        label.lineWidth -= Convert.ToInt32(baseOffset * 2);
        label.transform.localPosition = new Vector3(label.transform.localPosition.x + baseOffset, label.transform.localPosition.y, 0);
    } 
}
