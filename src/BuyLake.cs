/*
 * Lists every lake from LakeManager.Instance.Lakes as grid items and narrows the list to the lakes
 * that match the search field. The template item in the scene holds the first entry, and clones of
 * it hold the rest. Only the clones are tracked, so they are destroyed before each rebuild, before
 * each search and on disable. Update polls the input label every frame and compares it with
 * lastUItext to choose between doing nothing, a full rebuild or a search.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuyLake : LakeBuyBehavoir {

    public UIInput searchInput;

    public LakeListItem lakeInfoButton;
    private List<GameObject> spawnedLakeInfoButtons;

    /// <summary>
    /// Created at the end of BuildFullListOfObjects; DoUpdateSearch clears it, so a search needs
    /// one finished build first.
    /// </summary>
    private List<Lake> foundLakes;

    public Transform tabLineLeft;
    public Transform tabLineRight;

    /// <summary>
    /// Last search text without its caret, or one of two markers that Update matches on: "|" for a
    /// selected, empty field and "|rebuilt" after a full rebuild.
    /// </summary>
    private string lastUItext = string.Empty;

    private bool firstRun = true;
    // Use this for initialization
    public void Start () {
        base.Start();
        baseOffsetCal();

        searchInput.label.text = AppLocalization.GetString ("search_lake");


        // Narrows the left tab line by tabBaseOffset and moves the right one left by twice that
        // amount.
        tabLineLeft.localScale = new Vector3(tabLineLeft.localScale.x - tabBaseOffset,tabLineLeft.localScale.y,tabLineLeft.localScale.z);
        tabLineRight.localPosition = new Vector3(tabLineRight.localPosition.x - tabBaseOffset * 2,tabLineRight.localPosition.y,0);

        StartCoroutine (BuildFullListOfObjects ());
        firstRun = false;
    }

    void OnEnable ()
    {
        //Might become a memory leaking point
        if (!firstRun) {
            searchInput.label.text = AppLocalization.GetString ("search_lake");
            StartCoroutine (BuildFullListOfObjects ());
            // No label text equals this marker, so Update does not rebuild again until the field
            // is selected while empty, which resets it to "|".
            lastUItext = "|rebuilt";
        }
    }
    
    IEnumerator BuildFullListOfObjects ()
    {
        yield return new WaitForSeconds(0.05f);
        CheckScale();
        yield return new WaitForSeconds(0.05f);

        DestroyOldObjects ();

        spawnedLakeInfoButtons = new List<GameObject> ();
                
        int count = 0;

        foreach (Lake lake in LakeManager.Instance.Lakes) {
            if (count == 0) {
                // The template item itself is reused for the first lake and is never added to the
                // spawned list, so DestroyOldObjects does not remove it. Its info button, hidden by
                // a search without matches, shows again.
                lakeInfoButton.infoButton.gameObject.SetActive(true);
                lakeInfoButton.SetupButton (lake);
                this.prioritizeSearch(lakeInfoButton.gameObject, lake.Name);
            } else {
                // AddChild instantiates the template under its parent, the object with the UIGrid;
                // the clone's own LakeListItem is set up below.
                GameObject newLakeInfoButton = NGUITools.AddChild (lakeInfoButton.transform.parent.gameObject, lakeInfoButton.gameObject);
                newLakeInfoButton.transform.parent = lakeInfoButton.transform.parent.transform;
                spawnedLakeInfoButtons.Add (newLakeInfoButton);
                newLakeInfoButton.GetComponent<LakeListItem> ().SetupButton (lake);
                this.prioritizeSearch(newLakeInfoButton, lake.Name);
            }  
            count++;
        }
        lakeInfoButton.transform.parent.GetComponent<UIGrid>().repositionNow = true;
        foundLakes = new List<Lake>();

        yield return true;        
    }

    void OnDisable ()
    {
        //Might become a memory leaking point
        DestroyOldObjects ();
    }


    private void DestroyOldObjects ()
    {
        // Null before the first build; clearing the list afterwards keeps a repeat call away from
        // destroyed objects.
        if (spawnedLakeInfoButtons != null) {
            foreach (GameObject spawnedObject in spawnedLakeInfoButtons) {
                NGUITools.DestroyImmediate(spawnedObject);
            }
            spawnedLakeInfoButtons.Clear ();
        }
    }

    /// <summary>
    /// With no wait before its last yield, the whole search runs inside the StartCoroutine call in
    /// Update, so lastUItext already holds the new text on the next frame.
    /// </summary>
    private IEnumerator DoUpdateSearch ()
    {
        
        // Cuts off the caret "|" that NGUI appends while typing; without a caret the text stays
        // whole.
        lastUItext = searchInput.label.processedText.Substring(0,searchInput.label.processedText.Length - (searchInput.label.processedText.EndsWith("|") ? 1 : 0));
                
        DestroyOldObjects ();

        foundLakes.Clear();
        foreach (Lake lake in LakeManager.Instance.Lakes) {
            // Contains keeps a lake listed once even if Lakes holds it twice.
            if (lake.CheckKey (lastUItext) && !foundLakes.Contains(lake)) {
                foundLakes.Add (lake);                
            }            
        }

        switch (foundLakes.Count) {

        // No match: the template stays as one row with a localized message, blank labels, a hidden
        // info button and the name "none".
        case 0:
            lakeInfoButton.headerLabel.text = AppLocalization.GetString("no_lakes_found");
            lakeInfoButton.contentLabel.text = " ";
            lakeInfoButton.infoButton.gameObject.SetActive(false);
            lakeInfoButton.priceLabel.text = " ";
            lakeInfoButton.name = "none";
            break;

        case 1:
            lakeInfoButton.infoButton.gameObject.SetActive(true);
            lakeInfoButton.SetupButton (foundLakes [0]);
            lakeInfoButton.name = foundLakes [0].Name;
            break;

        // Several matches: the first fills the template and each later one gets its own clone.
        default:
            bool isPrefabSet = false;

            foreach (Lake lake in foundLakes) {
                if (!isPrefabSet) {
                    lakeInfoButton.infoButton.gameObject.SetActive(true);
                    lakeInfoButton.SetupButton (foundLakes [0]);
                    lakeInfoButton.name = foundLakes [0].Name;
                    this.prioritizeSearch(lakeInfoButton.gameObject, lake.Name);
                    isPrefabSet = true;
                } else {
                    GameObject newLakeInfoButton = NGUITools.AddChild (lakeInfoButton.transform.parent.gameObject, lakeInfoButton.gameObject);
                    newLakeInfoButton.transform.parent = lakeInfoButton.transform.parent.transform;
                    spawnedLakeInfoButtons.Add (newLakeInfoButton);
                    newLakeInfoButton.GetComponent<LakeListItem> ().SetupButton (lake);
                    this.prioritizeSearch(newLakeInfoButton, lake.Name);
                }
            }
                       
            break;
        }

        lakeInfoButton.transform.parent.GetComponent<UIGrid>().Reposition();
        lakeInfoButton.transform.parent.GetComponent<UIGrid>().repositionNow = true;
        // Scrolls the panel two levels above the template back to its start once the list has
        // changed.
        lakeInfoButton.transform.parent.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
        yield return true;
    }

    /// <summary>
    /// Case-insensitive: with lastUItext "bi", "Birch Lake" is named "1_Birch Lake" while "Old
    /// Birch" keeps its name.
    /// </summary>
    private void prioritizeSearch(GameObject searchResult, string newName)
    {
        if (newName.ToLower ().StartsWith (lastUItext.ToLower ())) {
            searchResult.name = "1_" + newName;
        } else {
            searchResult.name = newName;
        }
    }

    private string LakeFormatter (Lake lake)
    {
        return lake.Name + ", " + lake.PostNumbers.Replace (",", ", ") + ", " + lake.Cities.Replace (",", ", ");
    }
    
    /// <summary>
    /// Example: lastUItext "bir" with label "bir|" only shows the caret, so nothing runs; label
    /// "birc|" starts a search that stores "birc". When lastUItext is "|" and the label shows the
    /// search_lake placeholder again, the full list is rebuilt.
    /// </summary>
    void Update () {
        
        if (lastUItext == string.Empty)
            lastUItext = searchInput.label.processedText;

        //Started with no text, looping not wrong
        else if (lastUItext == "|" && searchInput.label.processedText == AppLocalization.GetString("search_lake")) {             
            StartCoroutine(BuildFullListOfObjects());
            lastUItext = "|rebuilt";
        }

        else if (lastUItext + "|" != searchInput.label.processedText
            && searchInput.label.processedText != "|"
            && lastUItext != searchInput.label.processedText) {            
            
            if (searchInput.label.processedText != AppLocalization.GetString ("search_lake") && searchInput.label.processedText.Length > 0) {
                StartCoroutine(DoUpdateSearch());
            }
        } else if (searchInput.label.processedText == "|") {
            lastUItext = "|";
        }
        
    }
}
