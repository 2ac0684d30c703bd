/*
 * Forces portrait orientation, then widens or narrows the assigned labels, textures and sprites by
 * an offset derived from the screen's aspect ratio. Left-aligned items also shift sideways by the
 * offset; right-aligned labels only change width.
 */
using UnityEngine;
using System.Collections;

public class FixUILabels : MonoBehaviour {

    public UILabel[] leftAlignedLabels;
    public UILabel[] rightAlignedLabels;

    public UITexture[] leftAlignedTextures;
    public UISprite[] leftAlignedSprites;


    void Start () {
        
        // A screen that is already portrait needs no wait; otherwise 0.4 s gives the screen time
        // to turn before it is measured.
        if (Screen.orientation == ScreenOrientation.Portrait)
        {
            StartCoroutine(DoScales(0f));
        }
        else
        {
            StartCoroutine(DoScales(0.4f));
        }
        
	}

    private IEnumerator DoScales (float waitTime)
    {
        // Forces portrait, then waits before reading the screen size; the ratio below assumes
        // portrait dimensions.
        Screen.orientation = ScreenOrientation.Portrait;
        yield return new WaitForSeconds(waitTime);

        float screenRatio = (float)Screen.width / Screen.height;
        float realRatio = (1f / 1.5f) / screenRatio;

        // The offset is half of H - H / realRatio, where H is ScaleGUI.HorizontalMaxResolution. A
        // 640x960 screen gives realRatio 1 and offset 0. A 640x1136 screen gives realRatio about
        // 1.18 and offset about 0.077 H, so labels shift right and lose about 0.155 H of width.
        float baseOffset = (-1 * ((ScaleGUI.HorizontalMaxResolution / realRatio) - ScaleGUI.HorizontalMaxResolution)) * 0.5f;

        foreach (UILabel label in leftAlignedLabels)
        {
            label.lineWidth -= System.Convert.ToInt32(baseOffset * 2);
            label.transform.localPosition = new Vector3(label.transform.localPosition.x + baseOffset, label.transform.localPosition.y, 0);
        }

        foreach (UILabel label in rightAlignedLabels)
        {
            label.lineWidth -= System.Convert.ToInt32(baseOffset * 2);
        }

        foreach (UITexture tex in leftAlignedTextures)
        {
            tex.transform.localPosition = new Vector3(tex.transform.localPosition.x + baseOffset, tex.transform.localPosition.y, -1);
        }

        foreach (UISprite sprite in leftAlignedSprites)
        {
            sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x + baseOffset, sprite.transform.localPosition.y, 0);
        }
        
        


        yield return true;
    }
}
