/*
 * Lists the lake packages from LakeManager.Instance.AvailablePackages as grid buttons and filters
 * them by the search field. A package is shown when any lake it contains matches the text. The
 * scene's template button holds the first package and tracked clones hold the rest; the clones are
 * destroyed before each rebuild, before each search and on disable. Update watches the input label
 * and starts either a full rebuild or a search.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuyPackage : LakeBuyBehavoir {

    public UIInput searchInput;

    public LakePackageButton lakePackageButton;
    private List<GameObject> spawnedPackageButtons;

    private List<LakePackageResponse> foundPackages;

    public Transform tabLineLeft;
    public Transform tabLineRight;

    /// <summary>
    /// Search text without its caret. "|" marks a selected, empty field and "|rebuilt" a freshly
    /// built full list; Update checks for both.
    /// </summary>
    private string lastUItext = string.Empty;

    private bool firstRun = true;

    public void Start () {
        base.Start();
        baseOffsetCal();

        searchInput.label.text = AppLocalization.GetString ("search_lake");

        // Shrinks the left tab line by twice tabBaseOffset and moves the right one left by three
        // times that amount.
        tabLineLeft.localScale = new Vector3(tabLineLeft.localScale.x - tabBaseOffset * 2, tabLineLeft.localScale.y,tabLineLeft.localScale.z);
        tabLineRight.localPosition = new Vector3(tabLineRight.localPosition.x - tabBaseOffset * 3,tabLineRight.localPosition.y,0);

        StartCoroutine (BuildFullListOfObjects ());
        firstRun = false;
    }

    void OnEnable ()
    {
        //Might become a memory leaking point
        if (!firstRun) {
            searchInput.label.text = AppLocalization.GetString ("search_lake");
            StartCoroutine (BuildFullListOfObjects ());
            // Set once the coroutine has paused at its first wait. The marker keeps Update from
            // rebuilding again while the placeholder text shows.
            lastUItext = "|rebuilt";
        }
    }

    IEnumerator BuildFullListOfObjects ()
    {
        yield return new WaitForSeconds(0.05f);
        CheckScale();
        yield return new WaitForSeconds(0.05f);

        DestroyOldObjects ();

        spawnedPackageButtons = new List<GameObject> ();
        int count = 0;

        foreach (LakePackageResponse package in LakeManager.Instance.AvailablePackages) {
            if (count == 0) {
                // The template button holds the first package and is never destroyed; its info
                // button, hidden by a search without matches, shows again.
                lakePackageButton.lakeInfoButton.gameObject.SetActive(true);
                lakePackageButton.SetupButton (package);
                this.prioritizeSearch(lakePackageButton.gameObject, package.name);
            } else {
                GameObject newPackageButton = NGUITools.AddChild (lakePackageButton.transform.parent.gameObject, lakePackageButton.gameObject);
                newPackageButton.transform.parent = lakePackageButton.transform.parent.transform;
                spawnedPackageButtons.Add (newPackageButton);
                newPackageButton.GetComponent<LakePackageButton> ().SetupButton (package);
                this.prioritizeSearch(newPackageButton, package.name);
            }               
            count++;
        }
        lakePackageButton.transform.parent.GetComponent<UIGrid>().repositionNow = true;
        // A fresh list on each build; DoUpdateSearch only clears it, so it relies on this line
        // having run.
        foundPackages = new List<LakePackageResponse>();

        yield return true;        
    }

    void OnDisable ()
    {
        //Might become a memory leaking point
        DestroyOldObjects ();        
    }
    

    private void DestroyOldObjects ()
    {
        // Null until the first build; clearing afterwards stops a later call from destroying the
        // same objects twice.
        if (spawnedPackageButtons != null) {
            foreach (GameObject spawnedObject in spawnedPackageButtons) {
                NGUITools.DestroyImmediate(spawnedObject);
            }
            spawnedPackageButtons.Clear ();
        }
    }

    /// <summary>
    /// Runs without waiting, so the full search happens inside the StartCoroutine call from Update,
    /// and lastUItext is updated before the next frame's check.
    /// </summary>
    private IEnumerator DoUpdateSearch ()
    {

        // Cuts off the trailing caret "|" that the label shows while the field is selected.
        lastUItext = searchInput.label.processedText.Substring(0,searchInput.label.processedText.Length - (searchInput.label.processedText.EndsWith("|") ? 1 : 0));

        DestroyOldObjects ();

        foundPackages.Clear ();

        // Each lake is paired with every lake id in the package, and the package is added when an
        // id names a lake that CheckKey accepts. Contains stops a package from being added again
        // when several of its lakes match, so two matching lakes still give one entry.
        foreach (LakePackageResponse package in LakeManager.Instance.AvailablePackages) {
            foreach (Lake lake in LakeManager.Instance.Lakes) {
                foreach (LakeIdReponse lakeId in package.lakes) {
                    if (lakeId.id == lake.Id && lake.CheckKey (lastUItext) && !foundPackages.Contains(package)) {
                        foundPackages.Add (package);
                    }
                }
            }
        }
        

        switch (foundPackages.Count) {

        // No match: the template becomes one row saying no packages were found, with blank content
        // and price and a hidden info button.
        case 0:
            lakePackageButton.headerLabel.text = AppLocalization.GetString("no_packages_found");
            lakePackageButton.contentLabel.text = " ";
            lakePackageButton.lakeInfoButton.gameObject.SetActive(false);
            lakePackageButton.priceLabel.text = " ";
            lakePackageButton.name = "none";
            break;

        // One match reuses the template and gives it the plain package name, without the "1_"
        // prefix.
        case 1:
            lakePackageButton.lakeInfoButton.gameObject.SetActive(true);
            lakePackageButton.SetupButton (foundPackages [0]);
            lakePackageButton.name = foundPackages [0].name;
            break;

        // Several matches: the first package fills the template and the others each get a clone
        // added to spawnedPackageButtons.
        default:
            bool isPrefabSet = false;

            foreach (LakePackageResponse package in foundPackages) {
                if (!isPrefabSet) {
                    lakePackageButton.lakeInfoButton.gameObject.SetActive(true);
                    lakePackageButton.SetupButton (foundPackages [0]);
                    lakePackageButton.name = foundPackages [0].name;
                    this.prioritizeSearch(lakePackageButton.gameObject, package.name);
                    isPrefabSet = true;
                } else {
                    GameObject newPackageButton = NGUITools.AddChild (lakePackageButton.transform.parent.gameObject, lakePackageButton.gameObject);
                    newPackageButton.transform.parent = lakePackageButton.transform.parent.transform;
                    spawnedPackageButtons.Add (newPackageButton);
                    newPackageButton.GetComponent<LakePackageButton> ().SetupButton (package);
                    this.prioritizeSearch(newPackageButton, package.name);
                }
            }
                       
            break;
        }

        // Lays the grid out at once and scrolls the panel above it back to its start.
        lakePackageButton.transform.parent.GetComponent<UIGrid>().Reposition();
        lakePackageButton.transform.parent.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
        yield return true;
    }

    /// <summary>
    /// Adds "1_" to the front of the object name when the name starts with lastUItext, ignoring
    /// case; with "la", "Lake pack" becomes "1_Lake pack".
    /// </summary>
    private void prioritizeSearch(GameObject searchResult, string newName)
    {
        if (newName.ToLower ().StartsWith (lastUItext.ToLower ())) {
            searchResult.name = "1_" + newName;
        } else {
            searchResult.name = newName;
        }
    }

    /// <summary>
    /// Adds a space after every comma in the post numbers and cities and joins the three parts with
    /// ", ".
    /// </summary>
    private string LakeFormatter (Lake lake)
    {
        return lake.Name + ", " + lake.PostNumbers.Replace (",", ", ") + ", " + lake.Cities.Replace (",", ", ");
    }
    
    /// <summary>
    /// Checks in this order. While lastUItext is empty, it takes the label text. It rebuilds when a
    /// selected, empty field ("|") now shows the placeholder. It searches when the label differs
    /// from lastUItext with or without a trailing caret, is not a lone caret, and is neither the
    /// placeholder nor empty. Otherwise a lone caret sets lastUItext to "|".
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
