using UnityEngine;
using System;

public class ScaleNewsPiece : MonoBehaviour {

    public ScaleNewsPiece() { }

    public void Start()
    {
        DoScale();
    }

    public void DoScale()
    {
        // This scales against a 2:3 portrait layout 640 units wide. The factor is half the width
        // difference. At 9:16 (ratio 0.5625), scaleXratio is about 1.185 and the factor is about
        // 50, so the sprite and lines shrink by 100 and the labels shift 50 to the right.
        float ratio = (float)Screen.width / (float)Screen.height;
        float scaleXratio = 0.6666667f / ratio;

        float toOldManGuessFactor = ((-1 * (640 / scaleXratio)) + 640) * 0.5f;

        UISprite NGUISprite = GetComponentInChildren<UISprite>();

        NGUISprite.transform.localScale = new Vector3(NGUISprite.transform.localScale.x - (toOldManGuessFactor * 2), NGUISprite.transform.localScale.y, 1);

        // Needs children named exactly "ContentsLabel" and "TitleLabel". lineWidth is cut by the
        // same width as the sprite.
        UILabel label = transform.FindChild("ContentsLabel").GetComponent<UILabel>();
        label.lineWidth -= Convert.ToInt32(toOldManGuessFactor * 2);
        label.transform.localPosition = new Vector3(label.transform.localPosition.x + toOldManGuessFactor, label.transform.localPosition.y, 0);

        label = transform.FindChild("TitleLabel").GetComponent<UILabel>();
        label.lineWidth -= Convert.ToInt32(toOldManGuessFactor * 2);
        label.transform.localPosition = new Vector3(label.transform.localPosition.x + toOldManGuessFactor, label.transform.localPosition.y, 0);
    } 
}
