/*
 * Builds two scrollable NGUI lists, lake packages and single lakes, from LakeManager's data and
 * narrows both as the user types in the search field. Each list keeps one template item in the
 * scene that shows the first entry and clones it for the rest. The clones are tracked so that
 * every rebuild, search or disable can destroy them first. Update polls the label text each frame
 * and compares it with lastUItext to choose between a full rebuild and a search. prioritizeSearch
 * renames items so that prefix matches can be told apart from other matches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LakePurchaseMenu : MonoBehaviour
{
    public ScaleLakeItem packageScaler;
    public ScaleLakeItem lakeScaler;
    public UILabel[] labels;
    public UIInput searchInput;
    public UILabel menuTitle;
    public LakePackageButton lakePackageButton;
    /// <summary>
    /// Clones of the package template made by the last build or search. The template itself is
    /// never added here, so DestroyOldObjects leaves it alone.
    /// </summary>
    List<GameObject> spawnedPackageButtons;

    public LakeListItem lakeInfoButton;
    List<GameObject> spawnedLakeInfoButtons;
    /// <summary>
    /// The search text last acted on, without the caret. "|" marks a selected empty field, and
    /// "|rebuilt" marks a finished full rebuild; that value differs from both the placeholder and a
    /// lone caret.
    /// </summary>
    private string lastUItext = string.Empty;
    List<Lake> foundLakes;
    List<LakePackageResponse> foundPackages;
    /// <summary>
    /// Unity calls OnEnable before Start on the first activation. This flag keeps that first
    /// OnEnable from starting a second build next to the one in Start.
    /// </summary>
    private bool firstRun = true;
    private bool itemsHaveScaled = false;

    void Start()
    {
        menuTitle.text = AppLocalization.GetString("buy_menu_title");
        searchInput.label.text = AppLocalization.GetString("search_lake");
        StartCoroutine(BuildFullListOfObjects());
        firstRun = false;
    }

    void OnEnable()
    {
        if (!firstRun)
        {
            searchInput.label.text = AppLocalization.GetString("search_lake");
            StartCoroutine(BuildFullListOfObjects());
            lastUItext = "|rebuilt";
        }
    }

    /// <summary>
    /// Scales only once. The label shift adds baseOffset to each x position, so repeating it on
    /// every rebuild would push the labels further right each time.
    /// </summary>
    void CheckScale()
    {
        if (!itemsHaveScaled)
        {
            packageScaler.ScaleItemForScreen();
            lakeScaler.ScaleItemForScreen();
            foreach (UILabel lbl in labels)
            {
                lbl.transform.localPosition = new Vector3(lbl.transform.localPosition.x + packageScaler.baseOffset, lbl.transform.localPosition.y, 0);
            }
        }
        itemsHaveScaled = true;
    }

    /// <summary>
    /// Rebuilds both lists from all available packages and all lakes. The work starts only after
    /// the waits, so a caller's line right after StartCoroutine, such as setting "|rebuilt", runs
    /// before any of it.
    /// </summary>
    IEnumerator BuildFullListOfObjects()
    {
        yield return new WaitForSeconds(0.05f);
        CheckScale();
        yield return new WaitForSeconds(0.05f);
        DestroyOldObjects();
        // Fresh clone lists. DoUpdateSearch adds its own clones to these.
        spawnedPackageButtons = new List<GameObject>();
        spawnedLakeInfoButtons = new List<GameObject>();
        int count = 0;
        foreach (LakePackageResponse package in LakeManager.Instance.AvailablePackages)
        {
            if (count == 0)
            {
                // The template itself shows the first item, so it is never destroyed and only
                // rebound to new data; its info button, hidden by a search without hits, shows again.
                lakePackageButton.lakeInfoButton.gameObject.SetActive(true);
                lakePackageButton.SetupButton(package);
                prioritizeSearch(lakePackageButton.gameObject, package.name);
            }
            else
            {
                GameObject newPackageButton = NGUITools.AddChild(lakePackageButton.transform.parent.gameObject, lakePackageButton.gameObject);
                newPackageButton.transform.parent = lakePackageButton.transform.parent.transform;
                spawnedPackageButtons.Add(newPackageButton);
                newPackageButton.GetComponent<LakePackageButton>().SetupButton(package);
                prioritizeSearch(newPackageButton, package.name);
            }
            count++;
        }
        // repositionNow asks the grid to lay out its children on its next update, once all clones
        // are in place.
        lakePackageButton.transform.parent.GetComponent<UIGrid>().repositionNow = true;
        count = 0;
        foreach (Lake lake in LakeManager.Instance.Lakes)
        {
            if (count == 0)
            {
                lakeInfoButton.infoButton.gameObject.SetActive(true);
                lakeInfoButton.SetupButton(lake);
                prioritizeSearch(lakeInfoButton.gameObject, lake.Name);
            }
            else
            {
                GameObject newLakeInfoButton = NGUITools.AddChild(lakeInfoButton.transform.parent.gameObject, lakeInfoButton.gameObject);
                newLakeInfoButton.transform.parent = lakeInfoButton.transform.parent.transform;
                spawnedLakeInfoButtons.Add(newLakeInfoButton);
                newLakeInfoButton.GetComponent<LakeListItem>().SetupButton(lake);
                prioritizeSearch(newLakeInfoButton, lake.Name);
            }
            count++;
        }

        lakeInfoButton.transform.parent.GetComponent<UIGrid>().repositionNow = true;
        // The result lists are created only here. DoUpdateSearch clears and refills them, so a
        // search needs a finished build first.
        foundLakes = new List<Lake>();
        foundPackages = new List<LakePackageResponse>();
        yield return true;
    }

    void OnDisable()
    {
        DestroyOldObjects();
    }

    /// <summary>
    /// Removes only the clones; both templates stay and are rebound by the next build or search.
    /// DestroyImmediate removes them at once, so a grid reposition in the same frame sees only the
    /// remaining children.
    /// </summary>
    void DestroyOldObjects()
    {
        if (spawnedPackageButtons != null)
        {
            foreach (GameObject spawnedObject in spawnedPackageButtons)
                NGUITools.DestroyImmediate(spawnedObject);

            spawnedPackageButtons.Clear();
        }

        if (spawnedLakeInfoButtons != null)
        {
            foreach (GameObject spawnedObject in spawnedLakeInfoButtons)
                NGUITools.DestroyImmediate(spawnedObject);

            spawnedLakeInfoButtons.Clear();
        }
    }

    /// <summary>
    /// Filters lakes and packages against the typed text and rebuilds both lists from the matches.
    /// Nothing is yielded before its end, so StartCoroutine runs all of it in the same frame and
    /// lastUItext is current before the next Update.
    /// </summary>
    IEnumerator DoUpdateSearch()
    {
        // The input caret that ends processedText while the field is selected is dropped: "ab|"
        // gives "ab", and "ab" stays "ab".
        lastUItext = searchInput.label.processedText.Substring(0, searchInput.label.processedText.Length - (searchInput.label.processedText.EndsWith("|") ? 1 : 0));
        DestroyOldObjects();
        foundLakes.Clear();
        foundPackages.Clear();
        foreach (Lake lake in LakeManager.Instance.Lakes)
        {
            // CheckKey decides the match, and Contains keeps a lake from being added twice.
            if (lake.CheckKey(lastUItext) && !foundLakes.Contains(lake))
            {
                foundLakes.Add(lake);
            }
        }

        // A package matches when any of its lake ids belongs to a matching lake. Example: a
        // package holding lakes 3 and 7, where only lake 7 matches, is added once, and Contains
        // stops it being added again.
        foreach (LakePackageResponse package in LakeManager.Instance.AvailablePackages)
        {
            foreach (Lake lake in LakeManager.Instance.Lakes)
            {
                foreach (LakeIdReponse lakeId in package.lakes)
                {
                    if (lakeId.id == lake.Id && lake.CheckKey(lastUItext) && !foundPackages.Contains(package))
                    {
                        foundPackages.Add(package);
                    }
                }
            }
        }


        // On no match the template shows a "not found" message. With one match the template shows
        // it. With several, the template shows the first and a clone is made for each further
        // match.
        switch (foundPackages.Count)
        {
            case 0:
					lakePackageButton.headerLabel.text = AppLocalization.GetString("no_packages_found");
                    lakePackageButton.contentLabel.text = " ";
					// The info button is hidden while there is no package to show, and the match
					// cases turn it back on.
					lakePackageButton.lakeInfoButton.gameObject.SetActive(false);
                    lakePackageButton.priceLabel.text = " ";
					lakePackageButton.name = "none";
				break;

            case 1:	
				lakePackageButton.lakeInfoButton.gameObject.SetActive(true);
				lakePackageButton.SetupButton(foundPackages[0]);
				lakePackageButton.name = foundPackages[0].name;
			break;
            default:	
				bool isPrefabSet = false;
				foreach (LakePackageResponse package in foundPackages)
				{
					if (!isPrefabSet)
					{
						lakePackageButton.lakeInfoButton.gameObject.SetActive(true);
						lakePackageButton.SetupButton(foundPackages[0]);

						lakePackageButton.name = foundPackages[0].name;
						prioritizeSearch(lakePackageButton.gameObject, package.name);
						isPrefabSet = true;
					}
					else
					{
						GameObject newPackageButton = NGUITools.AddChild(lakePackageButton.transform.parent.gameObject, lakePackageButton.gameObject);
						newPackageButton.transform.parent = lakePackageButton.transform.parent.transform;
						spawnedPackageButtons.Add(newPackageButton);
						newPackageButton.GetComponent<LakePackageButton>().SetupButton(package);
						prioritizeSearch(newPackageButton, package.name);
					}
				}	
            break;
        }
        // Reposition lays the grid out at once, unlike repositionNow, so the list is arranged in
        // this frame.
        lakePackageButton.transform.parent.GetComponent<UIGrid>().Reposition();

        switch (foundLakes.Count)
        {
            case 0:
                lakeInfoButton.headerLabel.text = AppLocalization.GetString("no_lakes_found");
                lakeInfoButton.contentLabel.text = " ";
                lakeInfoButton.infoButton.gameObject.SetActive(false);
                lakeInfoButton.priceLabel.text = " ";
                lakeInfoButton.name = "none";
                break;

            case 1:
                lakeInfoButton.infoButton.gameObject.SetActive(true);
                lakeInfoButton.SetupButton(foundLakes[0]);
                lakeInfoButton.name = foundLakes[0].Name;
                break;
            default:
                bool isPrefabSet = false;
                foreach (Lake lake in foundLakes)
                {
                    if (!isPrefabSet)
                    {
                        lakeInfoButton.infoButton.gameObject.SetActive(true);
                        lakeInfoButton.SetupButton(foundLakes[0]);

                        lakeInfoButton.name = foundLakes[0].Name;
                        prioritizeSearch(lakeInfoButton.gameObject, lake.Name);
                        isPrefabSet = true;
                    }
                    else
                    {
                        GameObject newLakeInfoButton = NGUITools.AddChild(lakeInfoButton.transform.parent.gameObject, lakeInfoButton.gameObject);
                        newLakeInfoButton.transform.parent = lakeInfoButton.transform.parent.transform;
                        spawnedLakeInfoButtons.Add(newLakeInfoButton);
                        newLakeInfoButton.GetComponent<LakeListItem>().SetupButton(lake);
                        prioritizeSearch(newLakeInfoButton, lake.Name);
                    }

                }
                break;
        }
        lakeInfoButton.transform.parent.GetComponent<UIGrid>().Reposition();
        lakeInfoButton.transform.parent.GetComponent<UIGrid>().repositionNow = true;
        // ResetPosition scrolls each panel back to its start so the first results are in view.
        lakeInfoButton.transform.parent.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
        lakePackageButton.transform.parent.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
        yield return true;
    }

    /// <summary>
    /// Names a list item after its entry, with a "1_" prefix when the name begins with the search
    /// text, ignoring case. With lastUItext "sø", "Søholm" becomes "1_Søholm" and "Lillesø" stays
    /// as it is; with an empty lastUItext every name gets the prefix.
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
    /// Polls the label every frame. Typing "a" into a selected empty field changes the text from
    /// "|" to "a|". With lastUItext "|", the third branch sees a change and searches, which sets
    /// lastUItext to "a". On later frames "a|" equals lastUItext + "|", so the search does not
    /// repeat.
    /// </summary>
    void Update()
    {
        if (lastUItext == string.Empty)
        {
            lastUItext = searchInput.label.processedText;
        }
        else if (lastUItext == "|" && searchInput.label.processedText == AppLocalization.GetString("search_lake"))
        {
            // The field was emptied and then left, so the placeholder came back: the full lists
            // are shown again and the rebuild is marked.
            StartCoroutine(BuildFullListOfObjects());
            lastUItext = "|rebuilt";
        }
        else if (lastUItext + "|" != searchInput.label.processedText && searchInput.label.processedText != "|" && lastUItext != searchInput.label.processedText)
        {
            // Neither the placeholder nor empty text starts a search.
            if (searchInput.label.processedText != AppLocalization.GetString("search_lake") && searchInput.label.processedText.Length > 0)
            {
                StartCoroutine(DoUpdateSearch());
            }

        }
        else if (searchInput.label.processedText == "|")
            lastUItext = "|";
    }
}
