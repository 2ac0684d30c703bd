/*
 * Lists the lakes the user has bought, loaded through LakeManager, and narrows the list as the
 * user types in the search field. One template button shows the first lake or a "none found"
 * message, and clones show the rest. The clones are tracked so that every rebuild and search can
 * destroy them first. Each enable waits briefly and then reloads and rebuilds the whole list.
 * Update compares the label text with lastUItext each frame to choose between a full rebuild and a
 * search.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LakesPurchasedMenu : MonoBehaviour
{
    public BoughtLakeButton boughtLakeButton;
    public ScaleLakeItem lakeScaler;
    /// <summary>
    /// Clones of the bought-lake template. This stays null until the first build, which
    /// DestroyOldObjects checks for.
    /// </summary>
    List<GameObject> spawnedBoughtButtons;
    public UILabel menuTitle;
    public UIInput searchInput;
    private string lastUItext = string.Empty;
    /// <summary>
    /// Matches of the current search. The list exists from construction, so a search can clear it
    /// before any build has run.
    /// </summary>
    private List<Lake> foundLakes = new List<Lake>();
    private bool itemsHaveScaled = false;

    void Start()
    {
        menuTitle.text = AppLocalization.GetString("bought_header");
        searchInput.label.text = AppLocalization.GetString("search_lake");
        CheckScale();
    }

    void OnEnable()
    {
        // Drops the matches of the previous visit before the list is rebuilt.
        foundLakes.Clear();
        StartCoroutine(BuildMenuItems());
    }

    /// <summary>
    /// Waits 0.05 s and then runs the full build. It finishes only when the build, including the
    /// load of bought lakes, is done.
    /// </summary>
    IEnumerator BuildMenuItems()
    {
        yield return new WaitForSeconds(0.05f);
        yield return StartCoroutine(BuildFullListOfObjects());
    }

    /// <summary>
    /// Scales the item once; the flag stays set after the first call.
    /// </summary>
    void CheckScale()
    {
        if (!itemsHaveScaled)
        {
            lakeScaler.ScaleItemForScreen();
        }
        itemsHaveScaled = true;
    }

    /// <summary>
    /// Destroys only the clones, never the template, which the next build or search rebinds.
    /// </summary>
    void DestroyOldObjects()
    {
        if (spawnedBoughtButtons != null)
        {
            foreach (var spawnedObject in spawnedBoughtButtons)
                NGUITools.Destroy(spawnedObject);

            spawnedBoughtButtons.Clear();
        }
    }

    /// <summary>
    /// The bought lakes are loaded first, and the list is built only after that load coroutine has
    /// finished, so the count check below sees the fresh data.
    /// </summary>
    public IEnumerator BuildFullListOfObjects()
    {
        DestroyOldObjects();
        spawnedBoughtButtons = new List<GameObject>();
        yield return StartCoroutine(LakeManager.Instance.LoadBoughtLakes());

        // With nothing bought, only the template stays, as a message with its button hidden; no
        // clones are made.
        if (LakeManager.Instance.BoughtLakes.Count == 0)
        {
            boughtLakeButton.lakeLabel.text = AppLocalization.GetString("no_bought_found");
            boughtLakeButton.contentsLabel.text = " ";
            boughtLakeButton.lakeButton.gameObject.SetActive(false);
            boughtLakeButton.name = "none";
        }
        else
        {
            int count = 0;
            foreach (Lake boughtLake in LakeManager.Instance.BoughtLakes)
            {

                if (count == 0)
                {
                    boughtLakeButton.lakeButton.gameObject.SetActive(true);
                    boughtLakeButton.SetupButton(boughtLake);
                    prioritizeSearch(boughtLakeButton.gameObject, boughtLake.Name);
                }
                else
                {
                    GameObject newBoughtButton = NGUITools.AddChild(boughtLakeButton.transform.parent.gameObject, boughtLakeButton.gameObject);
                    newBoughtButton.transform.parent = boughtLakeButton.transform.parent.transform;
                    spawnedBoughtButtons.Add(newBoughtButton);
                    newBoughtButton.GetComponent<BoughtLakeButton>().SetupButton(boughtLake);
                    prioritizeSearch(newBoughtButton, boughtLake.Name);
                }

                count++;
            }
            boughtLakeButton.transform.parent.GetComponent<UIGrid>().repositionNow = true;
        }
    }

    /// <summary>
    /// Nothing is yielded before its end, so it runs in one frame and lastUItext is current when
    /// Update next checks.
    /// </summary>
    IEnumerator DoUpdateSearch()
    {
        // Drops the trailing caret character, if any, from the label text. The search runs over
        // the bought lakes only.
        lastUItext = searchInput.label.processedText.Substring(0, searchInput.label.processedText.Length - (searchInput.label.processedText.EndsWith("|") ? 1 : 0));
        DestroyOldObjects();
        foundLakes.Clear();
        foreach (Lake lake in LakeManager.Instance.BoughtLakes)
        {
            // CheckKey decides the match, and matches keep the order of BoughtLakes.
            if (lake.CheckKey(lastUItext))
                foundLakes.Add(lake);
        }

        // On no match the template shows "no lakes found" with its button hidden. With one match
        // the template shows that lake. With more, the template shows the first and a clone is
        // made for each further lake.
        switch (foundLakes.Count)
        {
            case 0:
                boughtLakeButton.lakeLabel.text = AppLocalization.GetString("no_lakes_found");
                boughtLakeButton.contentsLabel.text = " ";
                boughtLakeButton.lakeButton.gameObject.SetActive(false);
                boughtLakeButton.name = "none";
                break;

            case 1:
                boughtLakeButton.lakeButton.gameObject.SetActive(true);
                boughtLakeButton.SetupButton(foundLakes[0]);
                boughtLakeButton.name = foundLakes[0].Name;
                break;
            default:
                bool isPrefabSet = false;
                foreach (Lake lake in foundLakes)
                {
                    if (!isPrefabSet)
                    {
                        boughtLakeButton.lakeButton.gameObject.SetActive(true);
                        boughtLakeButton.SetupButton(foundLakes[0]);

                        boughtLakeButton.name = foundLakes[0].Name;
                        prioritizeSearch(boughtLakeButton.gameObject, lake.Name);
                        isPrefabSet = true;
                    }
                    else
                    {
                        GameObject newBoughtButton = NGUITools.AddChild(boughtLakeButton.transform.parent.gameObject, boughtLakeButton.gameObject);
                        newBoughtButton.transform.parent = boughtLakeButton.transform.parent.transform;
                        spawnedBoughtButtons.Add(newBoughtButton);
                        newBoughtButton.GetComponent<BoughtLakeButton>().SetupButton(lake);
                        prioritizeSearch(newBoughtButton, lake.Name);
                    }
                }
                break;
        }
        // Reposition lays out the grid at once, and ResetPosition scrolls the panel back to its
        // start.
        boughtLakeButton.transform.parent.GetComponent<UIGrid>().Reposition();
        boughtLakeButton.transform.parent.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
        yield return true;
    }

    /// <summary>
    /// Adds "1_" to the item's name when the lake name starts with the search text, ignoring case;
    /// with text "bir", "Birkesø" becomes "1_Birkesø".
    /// </summary>
    private void prioritizeSearch(GameObject searchResult, string newName)
    {
        if (newName.ToLower().StartsWith(lastUItext.ToLower()))
            searchResult.name = "1_" + newName;
        else
            searchResult.name = newName;
    }

    private string LakeFormatter(Lake lake)
    {
        return lake.Name + ", " + lake.PostNumbers.Replace(",", ", ") + ", " + lake.Cities.Replace(",", ", ");
    }

    /// <summary>
    /// Polls the search label each frame. lastUItext "|" means the field was selected while empty;
    /// if the placeholder then returns, the full list is rebuilt and "|rebuilt" marks that.
    /// </summary>
    void Update()
    {
        if (lastUItext == string.Empty)
        {
            lastUItext = searchInput.label.processedText;
        }
        else if (lastUItext == "|" && searchInput.label.processedText == AppLocalization.GetString("search_lake"))
        {
            StartCoroutine(BuildFullListOfObjects());
            lastUItext = "|rebuilt";
        }
        else if (lastUItext + "|" != searchInput.label.processedText && searchInput.label.processedText != "|" && lastUItext != searchInput.label.processedText)
        {
            if (searchInput.label.processedText != AppLocalization.GetString("search_lake"))
            {
                // Empty text that is not the placeholder counts as a selected empty field and sets
                // the "|" marker, so leaving the field next rebuilds the list.
                if (searchInput.label.processedText.Length > 0)
                {
                    StartCoroutine(DoUpdateSearch());
                }
                else
                    lastUItext = "|";

            }

        }
        else if (searchInput.label.processedText == "|")
            lastUItext = "|";
    }

}
