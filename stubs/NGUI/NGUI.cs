// Small working replacement for the NGUI toolkit (global namespace, as NGUI's own types are):
// the widgets, input, checkbox, grid, panels, tweens and NGUITools members that the scripts use.
// Nothing is drawn: the Player's `show` command prints the labels.
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = string.Empty;
    public int lineWidth;

    public string text
    {
        get { return mText; }
        set { mText = value ?? string.Empty; }
    }

    public string processedText { get { return mText; } }

    /// <summary>The printed size in units of the font height: one unit a character, and a line a row.</summary>
    public Vector3 relativeSize
    {
        get
        {
            string[] lines = mText.Split('\n');
            return new Vector3(lines.Max(l => l.Length), lines.Length, 0);
        }
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIImageButton : MonoBehaviour
{
    public string normalSprite;
}

public class UISlider : MonoBehaviour
{
    public float sliderValue;
}

public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange;
}

public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject;
}

/// <summary>A text field. While selected its label shows the text and the caret "|".</summary>
public class UIInput : MonoBehaviour
{
    static UIInput current;
    public UILabel label;
    [SerializeField] string mText = string.Empty;
    string placeholder;

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? string.Empty;
            if (selected)
                label.text = mText + "|";
            else if (mText.Length > 0)
                label.text = mText;
        }
    }

    public bool selected
    {
        get { return current == this; }
        set { OnSelect(value); }
    }

    void OnSelect(bool isSelected)
    {
        if (isSelected && current != this)
        {
            if (current != null)
                current.OnSelect(false);
            current = this;
            placeholder = label.text;
            label.text = mText + "|";
        }
        else if (!isSelected && current == this)
        {
            current = null;
            label.text = mText.Length > 0 ? mText : placeholder;
        }
    }
}

/// <summary>A click toggles it and sends functionName with the new state to eventReceiver.</summary>
public class UICheckbox : MonoBehaviour
{
    public bool startsChecked;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";
    [SerializeField] bool mChecked;
    bool checkStarted;

    public bool isChecked
    {
        get { return mChecked; }
        set
        {
            mChecked = value;
            if (!checkStarted)
                startsChecked = value;
        }
    }

    void Start()
    {
        checkStarted = true;
        mChecked = startsChecked;
    }

    void OnClick()
    {
        isChecked = !isChecked;
        if (eventReceiver != null)
            eventReceiver.SendMessage(functionName, isChecked, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>Lays its children out in a column, sorted by name when sorted is set (the order `show` prints).</summary>
public class UIGrid : MonoBehaviour
{
    public float cellHeight = 100f;
    public bool sorted;
    public bool repositionNow;

    public void Reposition()
    {
        Transform[] children = transform.Cast<Transform>().ToArray();
        if (sorted)
            children = children.OrderBy(c => c.name, System.StringComparer.Ordinal).ToArray();
        for (int i = 0; i < children.Length; i++)
        {
            children[i].SetSiblingIndex(i);
            children[i].localPosition = new Vector3(0, -i * cellHeight, 0);
        }
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }
}

public class UIDraggablePanel : MonoBehaviour
{
    public void ResetPosition() { }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
    }
}

/// <summary>Runs from 0 to 1 (or back) over duration, then tells eventReceiver through callWhenFinished.</summary>
public class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;
    [SerializeField] float factor;
    float direction = 1f;

    public void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        enabled = true;
    }

    public void Reset()
    {
        factor = direction > 0 ? 0f : 1f;
    }

    void Update()
    {
        factor = Mathf.Clamp01(factor + (duration > 0 ? Time.deltaTime / duration : 1f) * direction);
        if ((direction > 0 && factor >= 1f) || (direction < 0 && factor <= 0f))
        {
            enabled = false;
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        }
    }
}

public class TweenAlpha : UITweener { }

public class TweenScale : UITweener { }

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject child = (GameObject)Object.Instantiate(prefab);
        child.transform.parent = parent.transform;
        return child;
    }

    public static void Destroy(Object obj)
    {
        GameObject go = obj as GameObject;
        if (go != null)
            go.transform.parent = null;
        Object.Destroy(obj);
    }

    public static void DestroyImmediate(Object obj)
    {
        Object.DestroyImmediate(obj);
    }
}
