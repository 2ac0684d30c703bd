/*
 * Runs the slider that switches the map between aerial photo and screen map. The button's
 * grandparent carries a UIDraggablePanel whose local x runs from 0 to 83. On release, the end the
 * panel is nearer picks the display; a click switches to the other one. Either way
 * LakeManager.SetMapDisplay is called, and isToggledOn makes sure it is called only on a change.
 * Slides run as coroutines numbered by animationCount, and userIsToggling tells SlidingZoomCamera
 * to ignore drags while the button is held.
 */
using UnityEngine;
using System.Collections;

public enum LakeVersion
{
    Version1,
    Version2
}


public enum LayoutDisplay
{
    Airphoto,
    Screenmap
}


public enum LayoutType
{
    Wide,
    Tall,
    Square
}


public class ToggleButton : MonoBehaviour
{
    public bool userIsToggling;

    /// <summary>
    /// Local x of the panel at the screen-map end.
    /// </summary>
    float maxPosition = 83f;
    float minPosition = 0f;

    float threshold;
    Vector3 animationStartPosition;

    Vector3 animationEndPosition;

    Transform panelParent;

    UIDraggablePanel panel;

    bool isToggledOn;

    /// <summary>
    /// Increased by each slide; a slide that finds a higher number stops.
    /// </summary>
    int animationCount;

    void Start()
    {
        userIsToggling = false;
        isToggledOn = false;
        panelParent = base.transform.parent.transform.parent;
        // Half of maxPosition, 41.5; a release beyond it goes to the screen map.
        threshold = maxPosition * 0.5f;
        panel = panelParent.GetComponent<UIDraggablePanel>();
    }

    void OnEnable()
    {
        base.GetComponentInChildren<UISprite>().spriteName = "MapToggleButton_default";
        StartCoroutine(delayedFix());
    }

    IEnumerator delayedFix()
    {
        yield return new WaitForSeconds(0.2f);
        base.GetComponentInChildren<UISprite>().spriteName = "MapToggleButton_default";
    }

    void OnPress(bool isDown)
    {
        userIsToggling = isDown;
        if (isDown == false)
        {
            // Between the ends, the panel snaps to the nearer end in 0.2 s: at x 50 it moves by 33
            // to 83 and the screen map is chosen. At or past an end it is not moved and only the
            // display is settled.
            if (panelParent.localPosition.x > minPosition && panelParent.localPosition.x < maxPosition)
            {
                if (panelParent.localPosition.x > threshold)
                {
                    StartCoroutine(animateToPosition((maxPosition - panelParent.localPosition.x), 0.2f));
                    if (isToggledOn == false)
                    {
                        isToggledOn = true;
                        LakeManager.Instance.SetMapDisplay(LayoutDisplay.Screenmap);
                    }
                }
                else
                {
                    StartCoroutine(animateToPosition(-(panelParent.localPosition.x - minPosition), 0.2f));
                    if (isToggledOn == true)
                    {
                        isToggledOn = false;
                        LakeManager.Instance.SetMapDisplay(LayoutDisplay.Airphoto);
                    }
                }
            }
            else
            {
                if (panelParent.localPosition.x > threshold)
                {
                    if (isToggledOn == false)
                    {
                        isToggledOn = true;
                        LakeManager.Instance.SetMapDisplay(LayoutDisplay.Screenmap);
                    }
                }
                else
                {
                    if (isToggledOn == true)
                    {
                        isToggledOn = false;
                        LakeManager.Instance.SetMapDisplay(LayoutDisplay.Airphoto);
                    }
                }
            }

        }
    }

    void OnClick()
    {
        ClickToogle();
    }

    /// <summary>
    /// A duration of 0 skips the stepping loop, so the panel jumps straight to the end.
    /// </summary>
    public void ClickToogle()
    {
        if (isToggledOn == false)
        {
            StartCoroutine(animateToPosition((maxPosition - panelParent.localPosition.x), 0.0f));
            isToggledOn = true;
            LakeManager.Instance.SetMapDisplay(LayoutDisplay.Screenmap);
        }
        else if (isToggledOn == true)
        {

            StartCoroutine(animateToPosition(-(panelParent.localPosition.x - minPosition), 0.0f));
            isToggledOn = false;
            LakeManager.Instance.SetMapDisplay(LayoutDisplay.Airphoto);
        }
    }

    /// <summary>
    /// position is the offset still to move, split into animationTime / 0.02 steps: 0.2 s gives 10
    /// steps of a tenth each. Steps run only while the panel is strictly between the ends, and the
    /// final move puts it exactly on the end that the offset's sign points to, whatever the steps
    /// left over.
    /// </summary>
    IEnumerator animateToPosition(float position, float animationTime = 0.2f)
    {
        // A newer slide takes over: this one stops before its next step.
        int animation = ++animationCount;
        float timeStep = 0.02f;
        float animationTimeLeft = animationTime;
        float movePerStep = timeStep / animationTime;

        while (animationTimeLeft > 0f)
        {
            yield return new WaitForSeconds(timeStep);
            if (animation != animationCount)
                yield break;

            if (panelParent.localPosition.x > minPosition && panelParent.localPosition.x < maxPosition)
            {
                panel.MoveRelative(new Vector3(position * movePerStep, 0f, 0f));
            }
            animationTimeLeft -= timeStep;
        }
        if (position < 0f)
        {
            panel.MoveRelative(new Vector3(-(panelParent.localPosition.x - minPosition), 0f, 0f));
        }
        else
        {
            panel.MoveRelative(new Vector3((maxPosition - panelParent.localPosition.x), 0f, 0f));
        }
    }
}
