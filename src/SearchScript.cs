/*
 * Searches the lakes as the user types and lists the matches. Update compares the input label's
 * text with lastUItext and starts DoUpdateSearch when it has changed; that coroutine filters
 * LakeManager's lakes with CheckKey, fills the result list and hands the matches to lakeDisplayer.
 * The first match is written into the template lakeSearchTransform, and every further match is a
 * clone of it under searchGrid, destroyed at the start of the next search. SearchButtonAnimDone
 * opens or closes the search UI and resets the watched text.
 */
using System.Collections;
using UnityEngine;

using System;

public class SearchScript : MonoBehaviour
{

    public SlidingZoomCamera slideCamera;

    public GameObject SearchInputBox;

    /// <summary>
    /// Set by SearchButtonAnimDone; true while the search UI is open.
    /// </summary>
    private bool searchActive;

    public UIInput searchInput;

    public UIGrid searchGrid;

    public Transform searchResultsPanel;

    public Transform searchInfoBoxSprite;

    public Transform lakeSearchTransform;

    public Transform mapToggle;

    /// <summary>
    /// Gates the text watching in Update; OnEnable turns it on and OnDisable turns it off.
    /// </summary>
    private bool timeToCheckInput;

    private System.Collections.Generic.List<Lake> foundLakes;
    private System.Collections.Generic.List<GameObject> spawnedLakes;

    /// <summary>
    /// Last query searched or recorded, without the caret.
    /// </summary>
    private string lastUItext = string.Empty;
    bool isPanelShowing;

    ScreenOrientation currentOrientation;

    int mapToggleBoundId;
    bool isTogglePanelHidden;
    public TweenAlpha toggleButtonAnimation;
    public TweenAlpha toggleBackgroundAnimation;
    public DisplayLakes lakeDisplayer;

    private void Start()
    {
        isTogglePanelHidden = false;
        isPanelShowing = false;
        foundLakes = new System.Collections.Generic.List<Lake>();
        spawnedLakes = new System.Collections.Generic.List<GameObject>();
    }

    // Create string from Lakes attributes
    private string LakeFormatter(Lake lake)
    {
        // Commas in the lists get a following space: name "N", post numbers "1,2" and cities "A,B"
        // give "N, 1, 2, A, B".
        return lake.Name + ", " + lake.PostNumbers.Replace(",", ", ") + ", " + lake.Cities.Replace(",", ", ");
    }

    private IEnumerator DoUpdateSearch()
    {
        // The first search after opening switches the panel and info box on; SearchButtonAnimDone
        // switches them off again.
        if (!isPanelShowing)
        {
            searchResultsPanel.gameObject.SetActive(true);
            searchInfoBoxSprite.gameObject.SetActive(true);
            isPanelShowing = true;
        }
        // Drops the caret "|" that the label shows while the field is selected; "Abc|" searches
        // for "Abc", as "Abc" does once the field has lost its focus.
        lastUItext = searchInput.label.processedText.Substring(0, searchInput.label.processedText.Length - (searchInput.label.processedText.EndsWith("|") ? 1 : 0));
        // Clones from the previous search are destroyed; the template itself is kept and reused.
        foreach (GameObject lakeButton in spawnedLakes)
        {
            NGUITools.Destroy(lakeButton);
        }
        spawnedLakes.Clear();
        foundLakes.Clear();

        foreach (Lake lake in LakeManager.Instance.Lakes)
        {
            if (lake.CheckKey(lastUItext))
            {
                foundLakes.Add(lake);
            }
        }
        // Zero matches turns the template into a "none" row with a localized message; one match
        // fills only the template; more fill the template with the first match and clone it for
        // the rest.
        switch (foundLakes.Count)
        {
            case 0:
                lakeSearchTransform.GetComponentInChildren<UILabel>().text = AppLocalization.GetString("no_lakes_found");
                lakeSearchTransform.name = "none";
                break;
            case 1:
                lakeSearchTransform.GetComponentInChildren<UILabel>().text = LakeFormatter(foundLakes[0]);
                lakeSearchTransform.name = foundLakes[0].Name;
                lakeSearchTransform.GetComponent<LakeButton>().lake = foundLakes[0];
                break;
            default:
                bool isPrefabSet = false;
                foreach (Lake lake in foundLakes)
                {
                    if (!isPrefabSet)
                    {
                        lakeSearchTransform.GetComponentInChildren<UILabel>().text = LakeFormatter(lake);
                        lakeSearchTransform.GetComponent<LakeButton>().lake = lake;
                        prioritizeSearch(lakeSearchTransform.gameObject, lake.Name);
                        isPrefabSet = true;
                    }
                    else
                    {
                        // AddChild instantiates a copy of the template under the grid, so each
                        // clone starts with the template's components and label.
                        GameObject newSearchButton = NGUITools.AddChild(searchGrid.gameObject, lakeSearchTransform.gameObject);
                        newSearchButton.transform.parent = searchGrid.transform;
                        newSearchButton.transform.GetComponentInChildren<UILabel>().text = LakeFormatter(lake);
                        newSearchButton.GetComponent<LakeButton>().lake = lake;
                        spawnedLakes.Add(newSearchButton);
                        prioritizeSearch(newSearchButton, lake.Name);
                    }
                }
                break;
        }

        // Reposition lays the clones out afresh, and ResetPosition scrolls the panel back to its
        // start.
        lakeDisplayer.DisplayTheseLakes(foundLakes);
        searchGrid.Reposition();
        searchResultsPanel.GetComponent<UIDraggablePanel>().ResetPosition();
        yield return null;
    }

    /// <summary>
    /// Names that begin with the query, compared without case, get a "1_" prefix. With query "ab",
    /// "Abbey" becomes "1_Abbey" and "Crab" stays "Crab"; the digit comes before letters when names
    /// are sorted ordinally.
    /// </summary>
    void prioritizeSearch(GameObject searchResult, string newName)
    {
        if (newName.ToLower().StartsWith(lastUItext.ToLower()))
        {
            searchResult.name = "1_" + newName;
        }
        else
        {
            searchResult.name = newName;
        }
    }

    IEnumerator updateScreenOrientation()
    {
        yield return new WaitForSeconds(0.3f);

        if (searchActive == true)
        {
        }
    }

    /// <summary>
    /// Width and height are each taken as a fraction of ScaleGUI's maxima. At 1024 by 768 with
    /// maxima of the same size the ratio is 1, below 1.23, so in landscape the toggle tweens play
    /// backwards and the panel hides. Portrait plays them forwards again, and isTogglePanelHidden
    /// limits each direction to one play per change.
    /// </summary>
    private void CheckIfToggleShouldSlide()
    {
        switch (Screen.orientation)
        {
            case ScreenOrientation.LandscapeLeft:
            case ScreenOrientation.LandscapeRight:
                float horizontalRes = (float)Screen.width / ScaleGUI.HorizontalMaxResolution;
                float verticalRes = (float)Screen.height / ScaleGUI.VerticalMaxResolution;
                float ratio = horizontalRes / verticalRes;
                if (ratio < 1.23f && isTogglePanelHidden == false)
                {
                    toggleButtonAnimation.Play(false);
                    toggleBackgroundAnimation.Play(false);
                    isTogglePanelHidden = true;
                }
                break;
            case ScreenOrientation.Portrait:
            case ScreenOrientation.PortraitUpsideDown:
                if (isTogglePanelHidden == true)
                {
                    toggleButtonAnimation.Play(true);
                    toggleBackgroundAnimation.Play(true);
                    isTogglePanelHidden = false;
                }
                break;
        }
    }

    private void OnEnable()
    {
        timeToCheckInput = true;
    }

    private void OnDisable()
    {
        timeToCheckInput = false;
    }

    private void Update()
    {
        if (timeToCheckInput == true)
        {
            // With nothing recorded yet, the current label text is only stored, so opening the
            // field does not start a search.
            if (lastUItext == string.Empty)
            {
                lastUItext = searchInput.label.processedText;
            }
            else if (lastUItext + "|" != searchInput.label.processedText)
            {
                // No search runs for a bare caret, for the same text, or for the localized
                // search_lake text.
                if (searchInput.label.processedText != "|" && lastUItext != searchInput.label.processedText && searchInput.label.processedText != AppLocalization.GetString("search_lake"))
                {
                    StartCoroutine(DoUpdateSearch());
                }
            }
        }
        if (currentOrientation != Screen.orientation)
        {
            StartCoroutine(updateScreenOrientation());
        }
    }

    /// <summary>
    /// Closing hides the input, the results and the info box, clears the query and brings back the
    /// toggle panel if it was hidden. Opening sets the query to "*" so it is not empty and the next
    /// real text starts a search. Watching resumes in both cases.
    /// </summary>
    public void SearchButtonAnimDone(bool setActive)
    {
        searchActive = setActive;
        if (searchActive == false)
        {
            SearchInputBox.SetActive(false);

            searchResultsPanel.gameObject.SetActive(false);
            searchInfoBoxSprite.gameObject.SetActive(false);
            lastUItext = string.Empty;
            timeToCheckInput = false;
            isPanelShowing = false;
            if (isTogglePanelHidden == true)
            {
                toggleButtonAnimation.Play(true);
                toggleBackgroundAnimation.Play(true);
                isTogglePanelHidden = false;
            }
        }
        if (searchActive == true)
        {
            lastUItext = "*";
        }
        timeToCheckInput = true;
    }
}
