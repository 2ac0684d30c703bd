/// <summary>
/// Loads the lake catalog from a web server at startup and caches the JSON responses in
/// SecuredPlayerPrefs, so the app can start and open lakes offline. It then builds the bought,
/// favorite and downloaded lake lists and the purchasable packages. Opening a lake fetches its long
/// description and downloads its image tiles, and sometimes its model, into a per-lake folder under
/// the persistent data path. It records those files in a JSON file and textures the lake planes
/// from disk. The coroutines share one WWW field, the currentLoadedLake reference and the
/// isLoadingLake flag, and other code reaches the object through the static Instance that Awake
/// sets once.
/// </summary>
public class LakeManager : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake only. Later copies destroy themselves, so Instance, LoadedLake and
    /// Markers all read from this one object.
    /// </summary>
    private static LakeManager instance;
    public UnityEngine.GameObject Denmark;
    public System.Collections.Generic.List<LakeManager.LakeLayoutObject> Layouts;
    public System.Collections.Generic.List<Lake> Lakes;
    /// <summary>
    /// When true, Initialize reads the getLakesDevel/ endpoint instead of getLakes/.
    /// </summary>
    public bool AdminMode;
    public System.Collections.Generic.List<SavedLakes> savedLakes;
    public System.Collections.Generic.List<UnityEngine.GameObject> DenmarkUIElements;
    public System.Collections.Generic.List<UnityEngine.GameObject> LakeUIElements;
    public UnityEngine.GameObject loadPanel;
    public UISlider progressBar;
    private HeightMarker[] markers;
    private LongLakeResponse loadedLake;
    /// <summary>
    /// Holds the most recent request of whichever coroutine assigned it last. Initialize, LoadLake,
    /// LoadLongLakeRespose, LoadLakeAssetsOnline and LoadLakeFromFile all write this one field and
    /// then read it.
    /// </summary>
    private UnityEngine.WWW www;
    /// <summary>
    /// LoadLakeFromFile indexes these 0 to 3, one material per image tile. UnloadLakeTextures swaps
    /// each one back to the transparent texture.
    /// </summary>
    public UnityEngine.Material[] lakePlaneMaterials;
    private Lake currentLoadedLake;
    /// <summary>
    /// True from the start of LoadLake until LoadLakeFromFile reaches its end. On the failure popup
    /// path nothing here sets it back to false.
    /// </summary>
    private bool isLoadingLake;
    public UICamera uiCamera;
    /// <summary>
    /// The last display type chosen through SetMapDisplay. LoadLake and OpenDenmark reuse it, so
    /// the next view keeps the same air-photo or screen-map look.
    /// </summary>
    private LayoutDisplay currentLakeDisplay;
    public System.Collections.Generic.List<Lake> FavoriteLakes;
    public System.Collections.Generic.List<Lake> BoughtLakes;
    /// <summary>
    /// Created in Awake so GetPackages can append to it. GetPackages fills it with the packages
    /// that match a known product identifier.
    /// </summary>
    public System.Collections.Generic.List<LakePackageResponse> AvailablePackages;
    public SearchButton searchButton;
    public DisplayLakes lakeDisplayer;
    public TweenAlpha[] LakeToogle;
    public TweenAlpha[] DenmarkButtons;
    public TweenAlpha[] LakeButtons;
    public RetryLakeLoadButton retryButton;
    public TweenScale failPopUpTween;
    public UILabel failPopUpHeader;
    public UILabel failPopUpInfo;
    public UILabel failPopUpButton;
    public FavoriteLakeButton favoriteButton;
    public BoughtLakeButton boughtLakeButton;
    public LakePurchase lakePurchase;
    /// <summary>
    /// Guards LoadLakeHeightMakers so markers are spawned once per lake. DestroyLakeHeightMakers
    /// clears it.
    /// </summary>
    private bool hasLoadedHeightMarkers;
    private bool initialized;
    /// <summary>
    /// Catalog arrays from getLakes/ and getLakesAll/, or their cached copies. LoadBoughtLakes
    /// matches entries across the two by id.
    /// </summary>
    private ShortLakeResponse[] shortlakes;
    private LongLakeResponse[] longLakes;
    private System.Collections.Generic.List<FavoriteLakeButton> spawnedButtons;
    private System.Collections.Generic.List<UnityEngine.GameObject> spawnedBoughtButtons;
    /// <summary>
    /// Set by LoadLake when savedLakes already has a record for the requested id. It decides
    /// whether a failed request can fall back to files on disk.
    /// </summary>
    private bool hasLoadingLakeOnFile;
    public UnityEngine.Texture2D transparent;
    public System.Collections.Generic.List<UnityEngine.GameObject> DenmarkWorldObject;
    public LakeHeightMarker heightMarkerObject;
    /// <summary>
    /// Holds the clones spawned for the second and later height markers. The first marker reuses
    /// heightMarkerObject itself and is not in this list.
    /// </summary>
    public System.Collections.Generic.List<LakeHeightMarker> currentHeightMarkers;
    /// <summary>
    /// Counts the markers placed for the current lake. While it is 0, the next marker is written
    /// into the template object instead of a clone.
    /// </summary>
    public int currentNumHeightMarker;
    /// <summary>
    /// SetMapDisplay fills entries 0 to 11 from resourceNames, four tiles per region, and entry 12
    /// with a water texture. At least 13 materials are needed.
    /// </summary>
    public UnityEngine.Material[] denmarkMaterials;
    /// <summary>
    /// Map while either button set is faded in, Menu after a fade-out.
    /// </summary>
    public LakeManager.DisplayState state = DisplayState.Menu;

    /// <summary>
    /// The endpoint paths getLakes/, getLakesDevel/, getLakesAll/, getLake2/?lakeid= and
    /// getPackages/ are appended to this base.
    /// </summary>
    public string serverUrl = "http://maps-server.example/";

    /// <summary>
    /// Each entry is a Resources path prefix. SetMapDisplay appends a tile number from 1 to 4 and,
    /// for screen maps, the suffix _screen.
    /// </summary>
    private string[] resourceNames = new string[]{"JyllandFyn/Jylland-Fyn","JyllandTop/Jylland-Top","Sealand/Sealand"};
    /// <summary>
    /// A JSON array of SavedLakes records in the persistent data path. LoadSavedLakes reads it, and
    /// it is rewritten whenever LoadLakeAssetsOnline finishes without a failed download.
    /// </summary>
    public string savedLakesStorageFile = "savedlakes.dat";
    private string airphotoName0 = "airphoto0.jpg";
    private string airphotoName1 = "airphoto1.jpg";
    private string airphotoName2 = "airphoto2.jpg";
    private string airphotoName3 = "airphoto3.jpg";
    private string screenMapName0 = "screenmap0.jpg";
    private string screenMapName1 = "screenmap1.jpg";
    private string screenMapName2 = "screenmap2.jpg";
    private string screenMapName3 = "screenmap3.jpg";
    /// <summary>
    /// Seconds a request may run. The polling loops subtract 0.1 for each 0.1-second wait, so after
    /// about 100 polls WWWHasError sees a non-positive budget and reports a timeout.
    /// </summary>
    private float wwwMaxWait = 10f;
    public static LakeManager Instance
    {
        get
        {
            return LakeManager.instance;
        }
    }
    /// <summary>
    /// The long response of the lake most recently fetched by LoadLake or LoadLongLakeRespose.
    /// </summary>
    public static LongLakeResponse LoadedLake
    {
        get
        {
            return LakeManager.instance.loadedLake;
        }
    }
    public HeightMarker[] Markers
    {
        get
        {
            return LakeManager.instance.markers;
        }
    }
    public bool IsLoadingLake
    {
        get
        {
            return this.isLoadingLake;
        }
    }
    public Lake CurrentLake
    {
        get
        {
            return this.currentLoadedLake;
        }
    }
    /// <summary>
    /// Keeps the first instance across scene loads. It destroys any later instance before that one
    /// can reset state or start a second Initialize.
    /// </summary>
    private void Awake()
    {
        if (LakeManager.instance == null)
        {
            LakeManager.instance = this;
            UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
        }
        else
        {
            UnityEngine.Object.DestroyImmediate(base.gameObject);
            return;
        }
        this.initialized = false;
        this.hasLoadedHeightMarkers = false;
        this.AvailablePackages = new System.Collections.Generic.List<LakePackageResponse>();
        // Initialize runs as a coroutine, and Initialized stays false until FinishInitialize has
        // finished all of its steps.
        base.StartCoroutine(this.Initialize());
    }
    public bool Initialized
    {
        get
        {
            return this.initialized;
        }
    }
    /// <summary>
    /// When maps are shown and no lake is about to load, forces the air-photo view. When maps are
    /// hidden, stops the lake list display.
    /// </summary>
    public void ShowMapsDisplay(bool showMaps, bool loadLake)
    {
        if (showMaps)
        {
            if (!loadLake)
            {
                this.SetMapDisplay(LayoutDisplay.Airphoto);
            }
        }
        else
        {
            this.lakeDisplayer.StopDisplaying();
        }
    }
    /// <summary>
    /// Fetches the short catalog, then the full catalog, then waits for purchases before starting
    /// FinishInitialize. If the first request fails, it falls back to the cached shortlakes and
    /// longlakesall strings. With no cached catalog it stops with initialized false, so
    /// FinishInitialize, and with it MainMenu.LoadingDone, never runs.
    /// </summary>
    public System.Collections.IEnumerator Initialize()
    {
        if (this.AdminMode)
        {
            this.www = new UnityEngine.WWW(this.serverUrl + "getLakesDevel/");
        }
        else
        {
            this.www = new UnityEngine.WWW(this.serverUrl + "getLakes/");
        }
        float maxWait = this.wwwMaxWait;
        // Polls every 0.1 seconds until the request finishes, the 10-second budget runs out or the
        // device loses connectivity. WWWHasError then reports which of these happened.
        while (!this.www.isDone && maxWait > 0f && UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable)
        {
            yield return new UnityEngine.WaitForSeconds(0.1f);
            maxWait -= 0.1f;
        }
        if (LakeManager.WWWHasError(this.www, maxWait))
        {
            if (SecuredPlayerPrefs.HasKey("shortlakes"))
            {
                // Uses the cached copy from the last successful online start. This branch appends
                // to whatever Lakes already holds, while the online branch starts a new list.
                this.shortlakes = JsonFx.Json.JsonReader.Deserialize<ShortLakeResponse[]>(SecuredPlayerPrefs.GetString("shortlakes", string.Empty));
                foreach (ShortLakeResponse shortLake in this.shortlakes)
                {
                    this.Lakes.Add(new Lake(shortLake));
                }
                this.longLakes = JsonFx.Json.JsonReader.Deserialize<LongLakeResponse[]>(SecuredPlayerPrefs.GetString("longlakesall", string.Empty));
                // FinishInitialize starts only after InitPurchases has completed, in both
                // branches.
                yield return base.StartCoroutine(this.lakePurchase.InitPurchases());
                base.StartCoroutine(this.FinishInitialize(this.shortlakes));
            }
            else
            {
                this.initialized = false;
            }
        }
        else
        {
            this.Lakes = new System.Collections.Generic.List<Lake>();
            // The raw text is cached before parsing, so a later offline start can rebuild the same
            // list.
            SecuredPlayerPrefs.SetString("shortlakes", this.www.text);
            SecuredPlayerPrefs.Save();
            this.shortlakes = JsonFx.Json.JsonReader.Deserialize<ShortLakeResponse[]>(this.www.text);
            foreach (ShortLakeResponse shortLake in this.shortlakes)
            {
                this.Lakes.Add(new Lake(shortLake));
            }
            // A second request, for the full descriptions of all lakes, reusing the shared www
            // field.
            this.www = new UnityEngine.WWW(this.serverUrl + "getLakesAll/");
            maxWait = this.wwwMaxWait;
            while (!this.www.isDone && maxWait > 0f && UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable)
            {
                yield return new UnityEngine.WaitForSeconds(0.1f);
                maxWait -= 0.1f;
            }
            // Only a successful response replaces the cache. Either way longLakes is then read
            // from the cache, so a failed download leaves the previous copy in use.
            if (!LakeManager.WWWHasError(this.www, maxWait))
            {
                SecuredPlayerPrefs.SetString("longlakesall", this.www.text);
                SecuredPlayerPrefs.Save();
            }
            this.longLakes = JsonFx.Json.JsonReader.Deserialize<LongLakeResponse[]>(SecuredPlayerPrefs.GetString("longlakesall", string.Empty));
            yield return base.StartCoroutine(this.lakePurchase.InitPurchases());
            base.StartCoroutine(this.FinishInitialize(this.shortlakes));
        }
    }
    /// <summary>
    /// The order matters. It loads saved lake records, then bought lakes (which need longLakes and
    /// Lakes), then favorites, then packages. It then waits for localization before marking the
    /// manager initialized and telling MainMenu that loading is done.
    /// </summary>
    private System.Collections.IEnumerator FinishInitialize(ShortLakeResponse[] shortlakes)
    {
        this.LoadSavedLakes(shortlakes);
        yield return base.StartCoroutine(this.LoadBoughtLakes(shortlakes));
        this.LoadFavoriteLakes(shortlakes);
        yield return base.StartCoroutine(this.GetPackages());
        // Polls every 0.1 seconds with no time limit, so initialization does not complete until
        // the language has loaded.
        while (!AppLocalization.get.LanguageLoaded)
        {
            yield return new UnityEngine.WaitForSeconds(0.1f);
        }
        UnityEngine.Debug.Log("Language loaded");
        this.initialized = true;
        MainMenu.Instance.LoadingDone();
    }
    /// <summary>
    /// Keeps only the packages whose product string from lakePurchase equals one of its
    /// productIdentifiers. Online results are cached under lake-packages only when at least one
    /// matched, and offline the cached list is filtered the same way. AvailablePackages is appended
    /// to, not cleared.
    /// </summary>
    public System.Collections.IEnumerator GetPackages()
    {
        UnityEngine.WWW packageWWW = new UnityEngine.WWW(this.serverUrl + "getPackages/");
        float maxWait = this.wwwMaxWait;
        while (!packageWWW.isDone && maxWait > 0f && UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable)
        {
            yield return new UnityEngine.WaitForSeconds(0.1f);
            maxWait -= 0.1f;
        }
        if (LakeManager.WWWHasError(packageWWW, maxWait))
        {
            if (SecuredPlayerPrefs.HasKey("lake-packages"))
            {
                UnityEngine.Debug.Log("attempting offline package load");
                LakePackageResponse[] savedResponses = JsonFx.Json.JsonReader.Deserialize<LakePackageResponse[]>(SecuredPlayerPrefs.GetString("lake-packages", string.Empty));
                foreach (LakePackageResponse package in savedResponses)
                {
                    // A package is added once for each equal identifier, so a duplicated
                    // identifier adds it more than once.
                    foreach (string productId in this.lakePurchase.productIdentifiers)
                    {
                        if (this.lakePurchase.PackageToProductString(package) == productId)
                        {
                            this.AvailablePackages.Add(package);
                        }
                    }
                }
            }
        }
        else
        {
            LakePackageResponse[] wwwResponses = JsonFx.Json.JsonReader.Deserialize<LakePackageResponse[]>(packageWWW.text);
            UnityEngine.Debug.Log("attempting offline package load");
            foreach (LakePackageResponse package in wwwResponses)
            {
                foreach (string productId in this.lakePurchase.productIdentifiers)
                {
                    if (this.lakePurchase.PackageToProductString(package) == productId)
                    {
                        this.AvailablePackages.Add(package);
                    }
                }
            }
            if (this.AvailablePackages.Count > 0)
            {
                SecuredPlayerPrefs.SetString("lake-packages", packageWWW.text);
                SecuredPlayerPrefs.Save();
            }
        }
    }
    /// <summary>
    /// Pads the id to three digits. Id 7 gives lakemap.lake.dk.007, id 42 gives
    /// lakemap.lake.dk.042, and id 123 stays lakemap.lake.dk.123. Ids of 1000 or more get no
    /// padding.
    /// </summary>
    public string LakeToProductString(ShortLakeResponse lake)
    {
        if (lake.id < 10)
        {
            return "lakemap.lake.dk.00" + lake.id;
        }
        if (lake.id < 100)
        {
            return "lakemap.lake.dk.0" + lake.id;
        }
        return "lakemap.lake.dk." + lake.id;
    }
    /// <summary>
    /// Destroys each object in spawnedBoughtButtons, then empties the list so later calls do not
    /// touch destroyed objects.
    /// </summary>
    public void ClearBoughtLakes()
    {
        foreach (UnityEngine.GameObject spawnObject in this.spawnedBoughtButtons)
        {
            UnityEngine.Object.Destroy(spawnObject);
        }
        this.spawnedBoughtButtons.Clear();
    }
    /// <summary>
    /// Public entry point that reuses the catalog fetched during Initialize.
    /// </summary>
    public System.Collections.IEnumerator LoadBoughtLakes()
    {
        yield return base.StartCoroutine(this.LoadBoughtLakes(this.shortlakes));
    }
    /// <summary>
    /// Public entry point that reuses the catalog fetched during Initialize.
    /// </summary>
    public void LoadFavoriteLakes()
    {
        this.LoadFavoriteLakes(this.shortlakes);
    }
    /// <summary>
    /// Joins name, post numbers and cities and puts a space after each comma. Name X, PostNumbers
    /// 8000,8200 and Cities A,B give "X, 8000, 8200, A, B".
    /// </summary>
    private string LakeFormatter(Lake lake)
    {
        return lake.Name + ", " + lake.PostNumbers.Replace(",", ", ") + ", " + lake.Cities.Replace(",", ", ");
    }
    /// <summary>
    /// Rebuilds BoughtLakes from scratch. For each owned short entry it finds the long response
    /// with the same id, where the last match in longLakes wins, and accepts it only if it lists at
    /// least one lake_fish entry. The long data is copied into the catalog Lake with that id and
    /// into a fresh Lake added to BoughtLakes. Owned lakes without such a response are only logged.
    /// </summary>
    private System.Collections.IEnumerator LoadBoughtLakes(ShortLakeResponse[] shortlakes)
    {
        this.BoughtLakes = new System.Collections.Generic.List<Lake>();
        // Replacing the list drops the references to previously tracked buttons without destroying
        // them.
        this.spawnedBoughtButtons = new System.Collections.Generic.List<UnityEngine.GameObject>();
        foreach (ShortLakeResponse shortlake in shortlakes)
        {
            if (shortlake.UserHasLake(true))
            {
                LongLakeResponse boughtLakeResponse = null;
                Lake boughtLake = new Lake(shortlake);
                foreach (LongLakeResponse longLake in this.longLakes)
                {
                    if (shortlake.id == longLake.id)
                    {
                        boughtLakeResponse = longLake;
                    }
                }
                if (boughtLakeResponse != null && boughtLakeResponse.lake_fish.Length > 0)
                {
                    foreach (Lake lake in this.Lakes)
                    {
                        if (lake.Id == boughtLakeResponse.id)
                        {
                            lake.FillMeUp(boughtLakeResponse);
                        }
                    }
                    if (shortlake.id == boughtLakeResponse.id)
                    {
                        boughtLake.FillMeUp(boughtLakeResponse);
                    }
                    this.BoughtLakes.Add(boughtLake);
                }
                else
                {
                    UnityEngine.Debug.LogError("Lake missing a long response");
                }
            }
        }
        // Yields once, so callers wait on it through StartCoroutine.
        yield return null;
    }
    /// <summary>
    /// The first bought lake fills the existing template button, and each later one clones it under
    /// the same parent. The UIGrid is then flagged to lay the buttons out again. Count is read
    /// after Add, so Count == 1 means the list was empty before.
    /// </summary>
    public void AddLakeToBought(Lake lake)
    {
        this.BoughtLakes.Add(lake);
        if (this.BoughtLakes.Count == 1)
        {
            this.boughtLakeButton.lakeLabel.text = this.LakeFormatter(lake);
            this.boughtLakeButton.lake = lake;
        }
        else
        {
            UnityEngine.GameObject newBoughtButton = NGUITools.AddChild(this.boughtLakeButton.transform.parent.gameObject, this.boughtLakeButton.gameObject);
            newBoughtButton.transform.parent = this.boughtLakeButton.transform.parent.transform;
            newBoughtButton.GetComponent<BoughtLakeButton>().lake = lake;
            newBoughtButton.GetComponent<BoughtLakeButton>().lakeLabel.text = this.LakeFormatter(lake);
        }
        this.boughtLakeButton.transform.parent.GetComponent<UIGrid>().repositionNow = true;
    }
    /// <summary>
    /// Rebuilds FavoriteLakes from the entries whose IsFavorite returns true. Each one is filled
    /// from the per-lake JSON cached under lake-id-&lt;id&gt; by LoadLake or LoadLongLakeRespose.
    /// </summary>
    private void LoadFavoriteLakes(ShortLakeResponse[] shortlakes)
    {
        this.FavoriteLakes = new System.Collections.Generic.List<Lake>();
        foreach (ShortLakeResponse lake in shortlakes)
        {
            if (lake.IsFavorite())
            {
                LongLakeResponse favoriteLongLake = JsonFx.Json.JsonReader.Deserialize<LongLakeResponse>(SecuredPlayerPrefs.GetString("lake-id-" + lake.id, string.Empty));
                Lake newListLake = new Lake(lake);
                newListLake.FillMeUp(favoriteLongLake);
                this.FavoriteLakes.Add(newListLake);
            }
        }
    }
    /// <summary>
    /// Adds the lake without checking for duplicates.
    /// </summary>
    public void AddLakeToFavorites(Lake lake)
    {
        this.FavoriteLakes.Add(lake);
    }
    /// <summary>
    /// Removes the stored entry with the same Id even when the caller passes a different Lake
    /// instance, choosing the last matching entry. If none matches, the passed object itself is
    /// removed by reference, which does nothing when it is not in the list.
    /// </summary>
    public void RemoveFavorite(Lake lake)
    {
        Lake removeLake = lake;
        foreach (Lake favorite in this.FavoriteLakes)
        {
            if (favorite.Id == lake.Id)
            {
                removeLake = favorite;
            }
        }
        this.FavoriteLakes.Remove(removeLake);
    }
    /// <summary>
    /// Reads the JSON array of records written by LoadLakeAssetsOnline. Without the file the list
    /// stays empty.
    /// </summary>
    private void LoadSavedLakes(ShortLakeResponse[] shortlakes)
    {
        string dataPath = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, this.savedLakesStorageFile);
        this.savedLakes = new System.Collections.Generic.List<SavedLakes>();
        if (System.IO.File.Exists(dataPath))
        {
            SavedLakes[] readInLakes = JsonFx.Json.JsonReader.Deserialize<SavedLakes[]>(System.IO.File.ReadAllText(dataPath));
            foreach (SavedLakes lake in readInLakes)
            {
                this.savedLakes.Add(lake);
            }
        }
    }
    /// <summary>
    /// A lake counts as downloaded when any saved record has its id, whichever files are actually
    /// on disk.
    /// </summary>
    public bool LakeIsDownloaded(Lake lake)
    {
        foreach (SavedLakes savedLake in this.savedLakes)
        {
            if (savedLake.lakeId == lake.Id)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Shows or hides the overview buttons and sets their colliders to match, so hidden buttons
    /// receive no clicks. Fading out also closes the lake list panel.
    /// </summary>
    public void FadeButtonsDenmark(bool fadeIn)
    {
        if (fadeIn)
        {
            this.state = LakeManager.DisplayState.Map;
        }
        else
        {
            this.state = LakeManager.DisplayState.Menu;
        }
        foreach (TweenAlpha tween in this.DenmarkButtons)
        {
            tween.gameObject.SetActive(fadeIn);
            if (tween.collider != null)
            {
                tween.collider.enabled = fadeIn;
            }
        }
        if (!fadeIn)
        {
            this.lakeDisplayer.SetPanel(DisplayLakes.PanelDisplayState.none);
        }
    }
    /// <summary>
    /// Hands the id to the retry button, shows the localized failure popup, and hides the progress
    /// bar and loading panel.
    /// </summary>
    private void PopUpLakeLoadingFailed(int lakeId)
    {
        this.retryButton.currentLakeId = lakeId;
        this.failPopUpTween.gameObject.SetActive(true);
        this.failPopUpTween.Play(true);
        this.failPopUpHeader.text = AppLocalization.GetString("lake_fail_header");
        this.failPopUpInfo.text = AppLocalization.GetString("lake_fail_info");
        this.failPopUpButton.text = AppLocalization.GetString("lake_fail_button");
        this.progressBar.gameObject.SetActive(false);
        this.loadPanel.SetActive(false);
    }
    /// <summary>
    /// Follows the same pattern for the lake-view buttons. On fade-in it also calls
    /// DisplayLakeToggle once per button, which needs CurrentLake to be set.
    /// </summary>
    public void FadeButtonsLake(bool fadeIn)
    {
        if (fadeIn)
        {
            this.state = LakeManager.DisplayState.Map;
        }
        else
        {
            this.state = LakeManager.DisplayState.Menu;
        }
        foreach (TweenAlpha tween in this.LakeButtons)
        {
            tween.gameObject.SetActive(fadeIn);
            if (tween.collider != null)
            {
                tween.collider.enabled = fadeIn;
            }
            if (fadeIn)
            {
                this.DisplayLakeToggle();
            }
        }
    }
    /// <summary>
    /// Shows the toggle buttons only for Version2 lakes. It reads CurrentLake.Version, so a lake
    /// must be loaded before this is called.
    /// </summary>
    public void DisplayLakeToggle()
    {
        this.state = LakeManager.DisplayState.Map;
        if (this.CurrentLake.Version == LakeVersion.Version2)
        {
            foreach (TweenAlpha tween in this.LakeToogle)
            {
                tween.gameObject.SetActive(true);
                if (tween.collider != null)
                {
                    tween.collider.enabled = true;
                }
            }
        }
    }
    /// <summary>
    /// Returns the text after the last slash, so a/b/tile0.jpg gives tile0.jpg. A string with no
    /// slash is returned whole, because LastIndexOf gives -1.
    /// </summary>
    public string GetOnlineFileName(string url)
    {
        return url.Substring(url.LastIndexOf("/") + 1, url.Length - 1 - url.LastIndexOf("/"));
    }
    /// <summary>
    /// Cuts at the last dot, keeping the folders, so /data/12/tile0.png gives /data/12/tile0. A
    /// string without a dot gives the literal none.
    /// </summary>
    public string GetFileWithoutExtension(string filePath)
    {
        if (filePath.Contains("."))
        {
            return filePath.Substring(0, filePath.LastIndexOf("."));
        }
        return "none";
    }
    /// <summary>
    /// Files for lake 12 live in &lt;persistentDataPath&gt;/12/&lt;fileName&gt;.
    /// LoadLakeAssetsOnline creates that folder.
    /// </summary>
    public string GetSavedFilePath(int lakeId, string fileName)
    {
        string folderPath = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, lakeId.ToString());
        return System.IO.Path.Combine(folderPath, fileName);
    }
    public void DisableButtonMenus()
    {
        this.searchButton.DeSelect();
    }
    /// <summary>
    /// Treats the call as not coming from the menu, so LoadLake also hides the Denmark map.
    /// </summary>
    public System.Collections.IEnumerator LoadLake(int lakeId)
    {
        yield return base.StartCoroutine(this.LoadLake(lakeId, false));
    }
    /// <summary>
    /// Fetches one lake's long description and copies it into the catalog Lake with the same id. It
    /// caches the raw JSON under lake-id-&lt;id&gt;, where LoadLake and LoadFavoriteLakes read it
    /// later. A failed request changes no lake data.
    /// </summary>
    public System.Collections.IEnumerator LoadLongLakeRespose(int lakeId)
    {
        this.www = new UnityEngine.WWW(this.serverUrl + "getLake2/?lakeid=" + lakeId);
        // Yielding the WWW resumes the coroutine once the request has finished. The polling loop
        // below then finds isDone already true and only hands the full budget to WWWHasError.
        yield return this.www;
        float maxWait = this.wwwMaxWait;
        while (!this.www.isDone && maxWait > 0f && UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable)
        {
            yield return new UnityEngine.WaitForSeconds(0.1f);
            maxWait -= 0.1f;
        }
        if (!LakeManager.WWWHasError(this.www, maxWait))
        {
            this.loadedLake = JsonFx.Json.JsonReader.Deserialize<LongLakeResponse>(this.www.text);
            foreach (Lake lake in this.Lakes)
            {
                if (this.loadedLake != null && this.loadedLake.id == lake.Id)
                {
                    lake.FillMeUp(this.loadedLake);
                }
            }
            if (this.loadedLake != null)
            {
                SecuredPlayerPrefs.SetString("lake-id-" + this.loadedLake.id, this.www.text);
                SecuredPlayerPrefs.Save();
            }
        }
    }
    /// <summary>
    /// Hides the overview and shows the loading panel at 0, then fetches the long description.
    /// Online, it downloads the assets. Offline, a lake with a saved record is rebuilt from the
    /// cached description and the files on disk, and a lake without one gets the failure popup.
    /// Afterwards GPS is started if it is not already running.
    /// </summary>
    public System.Collections.IEnumerator LoadLake(int lakeId, bool fromMenu)
    {
        this.isLoadingLake = true;
        if (!fromMenu)
        {
            this.Denmark.SetActive(false);
        }
        this.FadeButtonsDenmark(false);
        this.loadPanel.gameObject.SetActive(true);
        this.progressBar.gameObject.SetActive(true);
        this.progressBar.sliderValue = 0f;
        this.hasLoadingLakeOnFile = false;
        // A saved record means the asset files were downloaded before, which is what permits the
        // offline fallback below.
        foreach (SavedLakes lake in this.savedLakes)
        {
            if (lake.lakeId == lakeId)
            {
                this.hasLoadingLakeOnFile = true;
            }
        }
        this.www = new UnityEngine.WWW(this.serverUrl + "getLake2/?lakeid=" + lakeId);
        yield return this.www;
        float maxWait = this.wwwMaxWait;
        while (!this.www.isDone && maxWait > 0f && UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable)
        {
            yield return new UnityEngine.WaitForSeconds(0.1f);
            maxWait -= 0.1f;
        }
        if (LakeManager.WWWHasError(this.www, maxWait))
        {
            if (this.hasLoadingLakeOnFile)
            {
                // Reads the JSON cached by an earlier successful load of this id.
                this.loadedLake = JsonFx.Json.JsonReader.Deserialize<LongLakeResponse>(SecuredPlayerPrefs.GetString("lake-id-" + lakeId, string.Empty));
                foreach (Lake lake in this.Lakes)
                {
                    if (this.loadedLake.id == lake.Id)
                    {
                        lake.FillMeUp(this.loadedLake);
                    }
                }
                this.SetCurrentLoadingLake(lakeId);
                UnityEngine.Debug.Log("WWW Failed and I want to load from a file!");
                // Uses whatever display type SetMapDisplay last chose.
                yield return base.StartCoroutine(this.LoadLakeFromFile(lakeId, this.currentLakeDisplay));
            }
            else
            {
                this.PopUpLakeLoadingFailed(lakeId);
            }
        }
        else
        {
            this.loadedLake = JsonFx.Json.JsonReader.Deserialize<LongLakeResponse>(this.www.text);
            foreach (Lake lake in this.Lakes)
            {
                if (this.loadedLake.id == lake.Id)
                {
                    lake.FillMeUp(this.loadedLake);
                }
            }
            // Cached before the asset downloads start, so a later offline load of this lake can
            // read it.
            SecuredPlayerPrefs.SetString("lake-id-" + lakeId, this.www.text);
            SecuredPlayerPrefs.Save();
            this.SetCurrentLoadingLake(lakeId);
            UnityEngine.Debug.Log("WWW went file and I am trying to load the map now");
            yield return base.StartCoroutine(this.LoadLakeAssetsOnline(lakeId));
        }
        // Runs after either branch, including the failure popup.
        if (!GetLocation.Instance.IsGPSActive)
        {
            base.StartCoroutine(GetLocation.Instance.GetPostion(true));
        }
    }
    /// <summary>
    /// Picks the catalog Lake with this id, the last match winning. If none matches,
    /// currentLoadedLake keeps its previous value.
    /// </summary>
    private void SetCurrentLoadingLake(int lakeId)
    {
        foreach (Lake lake in this.Lakes)
        {
            if (lake.Id == lakeId)
            {
                this.currentLoadedLake = lake;
            }
        }
    }
    /// <summary>
    /// Compares the saved record for this lake with the URLs in the freshly filled
    /// currentLoadedLake and downloads only what is new or changed. It then rewrites the
    /// saved-lakes file and loads the textures from disk. A lake with no record fetches both image
    /// sets, and a lake with a record fetches only the sets whose URLs differ.
    /// </summary>
    public System.Collections.IEnumerator LoadLakeAssetsOnline(int lakeId)
    {
        bool hasLake = false;
        bool modelNeedsUpdate = false;
        bool airphotosNeedsUpdate = false;
        bool screenmapsNeedsUpdate = false;
        string[] oldAirphotoFiles = new string[4];
        string[] oldScreenMapFiles = new string[4];
        string oldModelFile = string.Empty;
        // Stays a fresh record outside the list when no saved entry exists, so the later Remove
        // finds nothing to remove.
        SavedLakes oldSaveLake = new SavedLakes();
        // Any differing URL marks its whole set for download and remembers the old file path, so
        // that file can be deleted once its replacement arrives. Unchanged slots leave a null
        // path.
        foreach (SavedLakes lake in this.savedLakes)
        {
            if (lake.lakeId == lakeId)
            {
                hasLake = true;
                oldSaveLake = lake;
                if (lake.AirphotoURL0 != this.currentLoadedLake.AirphotoImageURL0)
                {
                    airphotosNeedsUpdate = true;
                    oldAirphotoFiles[0] = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(lake.AirphotoURL0));
                }
                if (lake.AirphotoURL1 != this.currentLoadedLake.AirphotoImageURL1)
                {
                    airphotosNeedsUpdate = true;
                    oldAirphotoFiles[1] = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(lake.AirphotoURL1));
                }
                if (lake.AirphotoURL2 != this.currentLoadedLake.AirphotoImageURL2)
                {
                    airphotosNeedsUpdate = true;
                    oldAirphotoFiles[2] = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(lake.AirphotoURL2));
                }
                if (lake.AirphotoURL3 != this.currentLoadedLake.AirphotoImageURL3)
                {
                    airphotosNeedsUpdate = true;
                    oldAirphotoFiles[3] = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(lake.AirphotoURL3));
                }
                if (lake.ScreenmapURL0 != this.currentLoadedLake.ScreenMapImageURL0)
                {
                    screenmapsNeedsUpdate = true;
                    oldScreenMapFiles[0] = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(lake.ScreenmapURL0));
                }
                if (lake.ScreenmapURL1 != this.currentLoadedLake.ScreenMapImageURL1)
                {
                    screenmapsNeedsUpdate = true;
                    oldScreenMapFiles[1] = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(lake.ScreenmapURL1));
                }
                if (lake.ScreenmapURL2 != this.currentLoadedLake.ScreenMapImageURL2)
                {
                    screenmapsNeedsUpdate = true;
                    oldScreenMapFiles[2] = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(lake.ScreenmapURL2));
                }
                if (lake.ScreenmapURL3 != this.currentLoadedLake.ScreenMapImageURL3)
                {
                    screenmapsNeedsUpdate = true;
                    oldScreenMapFiles[3] = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(lake.ScreenmapURL3));
                }
                // The model is re-downloaded only when an existing record has a different ModelURL
                // and the new URL is not none. A lake without a saved record fetches no model
                // here.
                if (lake.ModelURL != this.currentLoadedLake.ModelURL && this.currentLoadedLake.ModelURL != "none")
                {
                    modelNeedsUpdate = true;
                    oldModelFile = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(lake.ModelURL));
                }
            }
        }
        // With nothing to download, the bar jumps to 0.5 and LoadLakeFromFile adds the rest.
        if (hasLake && !airphotosNeedsUpdate && !screenmapsNeedsUpdate && !modelNeedsUpdate)
        {
            this.progressBar.sliderValue = 0.5f;
        }
        // Target paths are built from the current URLs. Only the part after the last slash is
        // kept, so two URLs ending in the same file name share one file in the lake folder.
        string screenmapPath0 = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(this.currentLoadedLake.ScreenMapImageURL0));
        string screenmapPath1 = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(this.currentLoadedLake.ScreenMapImageURL1));
        string screenmapPath2 = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(this.currentLoadedLake.ScreenMapImageURL2));
        string screenmapPath3 = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(this.currentLoadedLake.ScreenMapImageURL3));
        string airphotoPath0 = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(this.currentLoadedLake.AirphotoImageURL0));
        string airphotoPath1 = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(this.currentLoadedLake.AirphotoImageURL1));
        string airphotoPath2 = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(this.currentLoadedLake.AirphotoImageURL2));
        string airphotoPath3 = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(this.currentLoadedLake.AirphotoImageURL3));
        string modelMapPath = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(this.currentLoadedLake.ModelURL));
        // Once this is set, later wait loops stop waiting and WWWHasError checks each remaining
        // request at once. No record is written in that case.
        bool wwwUpdatesFailed = false;
        if (!hasLake || airphotosNeedsUpdate)
        {
            string lakePath = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, this.currentLoadedLake.Id.ToString());
            if (!System.IO.Directory.Exists(lakePath))
            {
                System.IO.Directory.CreateDirectory(lakePath);
                NoBackup4Unity.ExcludeFromBackup(lakePath, true);
            }
            // Each download is sent as a form post, with a Basic Authorization header added to the
            // form's headers.
            UnityEngine.WWWForm form = new UnityEngine.WWWForm();
            form.AddField("hello", "server");
            System.Collections.Hashtable headers = form.headers;
            headers["Authorization"] = "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("YOUR_USERNAME:YOUR_PASSWORD"));
            // Slots 0 and 1 are always fetched, and slots 2 and 3 only for Square layouts.
            for (int i = 0; i < 4; i++)
            {
                float maxWait = this.wwwMaxWait;
                switch (i)
                {
                    case 0:
                        this.www = new UnityEngine.WWW(this.currentLoadedLake.AirphotoImageURL0, form.data, headers);
                        while (!this.www.isDone && maxWait > 0f && UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable && !wwwUpdatesFailed)
                        {
                            yield return new UnityEngine.WaitForSeconds(0.1f);
                            maxWait -= 0.1f;
                        }
                        if (LakeManager.WWWHasError(this.www, maxWait))
                        {
                            wwwUpdatesFailed = true;
                        }
                        else
                        {
                            // The old file is deleted only when this set was marked for update and
                            // the record held a different URL for this slot. Otherwise the path is
                            // null and File.Exists returns false.
                            if (System.IO.File.Exists(oldAirphotoFiles[0]) && airphotosNeedsUpdate)
                            {
                                System.IO.File.Delete(oldAirphotoFiles[0]);
                            }
                            System.IO.File.WriteAllBytes(airphotoPath0, this.www.bytes);
                            NoBackup4Unity.ExcludeFromBackup(airphotoPath0, false);
                        }
                        break;
                    case 1:
                        this.www = new UnityEngine.WWW(this.currentLoadedLake.AirphotoImageURL1, form.data, headers);
                        while (!this.www.isDone && maxWait > 0f && UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable && !wwwUpdatesFailed)
                        {
                            yield return new UnityEngine.WaitForSeconds(0.1f);
                            maxWait -= 0.1f;
                        }
                        if (LakeManager.WWWHasError(this.www, maxWait))
                        {
                            wwwUpdatesFailed = true;
                        }
                        else
                        {
                            if (System.IO.File.Exists(oldAirphotoFiles[1]) && airphotosNeedsUpdate)
                            {
                                System.IO.File.Delete(oldAirphotoFiles[1]);
                            }
                            System.IO.File.WriteAllBytes(airphotoPath1, this.www.bytes);
                            NoBackup4Unity.ExcludeFromBackup(airphotoPath1, false);
                        }
                        break;
                    case 2:
                        // Non-Square layouts use only two tiles, so for them this slot downloads
                        // nothing.
                        if (this.currentLoadedLake.Layout == LayoutType.Square)
                        {
                            this.www = new UnityEngine.WWW(this.currentLoadedLake.AirphotoImageURL2, form.data, headers);
                            while (!this.www.isDone && maxWait > 0f && UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable && !wwwUpdatesFailed)
                            {
                                yield return new UnityEngine.WaitForSeconds(0.1f);
                                maxWait -= 0.1f;
                            }
                            if (LakeManager.WWWHasError(this.www, maxWait))
                            {
                                wwwUpdatesFailed = true;
                            }
                            else
                            {
                                if (System.IO.File.Exists(oldAirphotoFiles[2]) && airphotosNeedsUpdate)
                                {
                                    System.IO.File.Delete(oldAirphotoFiles[2]);
                                }
                                System.IO.File.WriteAllBytes(airphotoPath2, this.www.bytes);
                                NoBackup4Unity.ExcludeFromBackup(airphotoPath2, false);
                            }
                        }
                        break;
                    case 3:
                        if (this.currentLoadedLake.Layout == LayoutType.Square)
                        {
                            this.www = new UnityEngine.WWW(this.currentLoadedLake.AirphotoImageURL3, form.data, headers);
                            while (!this.www.isDone && maxWait > 0f && UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable && !wwwUpdatesFailed)
                            {
                                yield return new UnityEngine.WaitForSeconds(0.1f);
                                maxWait -= 0.1f;
                            }
                            if (LakeManager.WWWHasError(this.www, maxWait))
                            {
                                wwwUpdatesFailed = true;
                            }
                            else
                            {
                                if (System.IO.File.Exists(oldAirphotoFiles[3]) && airphotosNeedsUpdate)
                                {
                                    System.IO.File.Delete(oldAirphotoFiles[3]);
                                }
                                System.IO.File.WriteAllBytes(airphotoPath3, this.www.bytes);
                                NoBackup4Unity.ExcludeFromBackup(airphotoPath3, false);
                            }
                        }
                        break;
                }
                // Square layouts add 0.0625 per pass, four passes giving 0.25 per image set. Other
                // layouts add 0.125 on each of the four passes, including the two that download
                // nothing, giving 0.5 per set.
                if (this.currentLoadedLake.Layout == LayoutType.Square)
                {
                    this.progressBar.sliderValue += 0.0625f;
                }
                else
                {
                    this.progressBar.sliderValue += 0.125f;
                }
            }
        }
        // Screen maps follow the same per-slot pattern as the air photos and share the same
        // failure flag.
        if (!hasLake || screenmapsNeedsUpdate)
        {
            UnityEngine.WWWForm form = new UnityEngine.WWWForm();
            form.AddField("hello", "server");
            System.Collections.Hashtable headers = form.headers;
            headers["Authorization"] = "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("YOUR_USERNAME:YOUR_PASSWORD"));
            for (int i = 0; i < 4; i++)
            {
                float maxWait = this.wwwMaxWait;
                switch (i)
                {
                    case 0:
                        this.www = new UnityEngine.WWW(this.currentLoadedLake.ScreenMapImageURL0, form.data, headers);
                        while (!this.www.isDone && maxWait > 0f && UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable && !wwwUpdatesFailed)
                        {
                            yield return new UnityEngine.WaitForSeconds(0.1f);
                            maxWait -= 0.1f;
                        }
                        if (LakeManager.WWWHasError(this.www, maxWait))
                        {
                            wwwUpdatesFailed = true;
                        }
                        else
                        {
                            if (System.IO.File.Exists(oldScreenMapFiles[0]) && screenmapsNeedsUpdate)
                            {
                                System.IO.File.Delete(oldScreenMapFiles[0]);
                            }
                            System.IO.File.WriteAllBytes(screenmapPath0, this.www.bytes);
                            NoBackup4Unity.ExcludeFromBackup(screenmapPath0, false);
                        }
                        break;
                    case 1:
                        this.www = new UnityEngine.WWW(this.currentLoadedLake.ScreenMapImageURL1, form.data, headers);
                        while (!this.www.isDone && maxWait > 0f && UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable && !wwwUpdatesFailed)
                        {
                            yield return new UnityEngine.WaitForSeconds(0.1f);
                            maxWait -= 0.1f;
                        }
                        if (LakeManager.WWWHasError(this.www, maxWait))
                        {
                            wwwUpdatesFailed = true;
                        }
                        else
                        {
                            if (System.IO.File.Exists(oldScreenMapFiles[1]) && screenmapsNeedsUpdate)
                            {
                                System.IO.File.Delete(oldScreenMapFiles[1]);
                            }
                            System.IO.File.WriteAllBytes(screenmapPath1, this.www.bytes);
                            NoBackup4Unity.ExcludeFromBackup(screenmapPath1, false);
                        }
                        break;
                    case 2:
                        if (this.currentLoadedLake.Layout == LayoutType.Square)
                        {
                            this.www = new UnityEngine.WWW(this.currentLoadedLake.ScreenMapImageURL2, form.data, headers);
                            while (!this.www.isDone && maxWait > 0f && UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable && !wwwUpdatesFailed)
                            {
                                yield return new UnityEngine.WaitForSeconds(0.1f);
                                maxWait -= 0.1f;
                            }
                            if (LakeManager.WWWHasError(this.www, maxWait))
                            {
                                wwwUpdatesFailed = true;
                            }
                            else
                            {
                                if (System.IO.File.Exists(oldScreenMapFiles[2]) && screenmapsNeedsUpdate)
                                {
                                    System.IO.File.Delete(oldScreenMapFiles[2]);
                                }
                                System.IO.File.WriteAllBytes(screenmapPath2, this.www.bytes);
                                NoBackup4Unity.ExcludeFromBackup(screenmapPath2, false);
                            }
                        }
                        break;
                    case 3:
                        if (this.currentLoadedLake.Layout == LayoutType.Square)
                        {
                            this.www = new UnityEngine.WWW(this.currentLoadedLake.ScreenMapImageURL3, form.data, headers);
                            while (!this.www.isDone && maxWait > 0f && UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable && !wwwUpdatesFailed)
                            {
                                yield return new UnityEngine.WaitForSeconds(0.1f);
                                maxWait -= 0.1f;
                            }
                            if (LakeManager.WWWHasError(this.www, maxWait))
                            {
                                wwwUpdatesFailed = true;
                            }
                            else
                            {
                                if (System.IO.File.Exists(oldScreenMapFiles[3]) && screenmapsNeedsUpdate)
                                {
                                    System.IO.File.Delete(oldScreenMapFiles[3]);
                                }
                                System.IO.File.WriteAllBytes(screenmapPath3, this.www.bytes);
                                NoBackup4Unity.ExcludeFromBackup(screenmapPath3, false);
                            }
                        }
                        break;
                }
                if (this.currentLoadedLake.Layout == LayoutType.Square)
                {
                    this.progressBar.sliderValue += 0.0625f;
                }
                else
                {
                    this.progressBar.sliderValue += 0.125f;
                }
            }
        }
        // A single file, with the same wait, failure and replacement rules as the image slots.
        if (modelNeedsUpdate)
        {
            UnityEngine.WWWForm form = new UnityEngine.WWWForm();
            form.AddField("hello", "server");
            System.Collections.Hashtable headers = form.headers;
            headers["Authorization"] = "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("YOUR_USERNAME:YOUR_PASSWORD"));
            this.www = new UnityEngine.WWW(this.currentLoadedLake.ModelURL, form.data, headers);
            float maxWait = this.wwwMaxWait;
            while (!this.www.isDone && maxWait > 0f && UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable && !wwwUpdatesFailed)
            {
                yield return new UnityEngine.WaitForSeconds(0.1f);
                maxWait -= 0.1f;
            }
            if (LakeManager.WWWHasError(this.www, maxWait))
            {
                wwwUpdatesFailed = true;
            }
            else
            {
                if (System.IO.File.Exists(oldModelFile) && modelNeedsUpdate)
                {
                    System.IO.File.Delete(oldModelFile);
                }
                System.IO.File.WriteAllBytes(modelMapPath, this.www.bytes);
                NoBackup4Unity.ExcludeFromBackup(modelMapPath, false);
            }
        }
        // A failed download with no earlier copy shows the popup and loads nothing. With an
        // earlier copy the old record stays, and the lake opens from the files already on disk.
        if (wwwUpdatesFailed && !hasLake)
        {
            this.PopUpLakeLoadingFailed(lakeId);
        }
        else
        {
            if (!wwwUpdatesFailed)
            {
                // The old record is removed only when something changed. A new record built from
                // the current URLs is added for a first download or a change, keeping one record
                // per lake id.
                if (airphotosNeedsUpdate || screenmapsNeedsUpdate || modelNeedsUpdate)
                {
                    this.savedLakes.Remove(oldSaveLake);
                }
                if (!hasLake || airphotosNeedsUpdate || screenmapsNeedsUpdate || modelNeedsUpdate)
                {
                    this.savedLakes.Add(new SavedLakes(this.currentLoadedLake, this.currentLoadedLake.AirphotoImageURL0, this.currentLoadedLake.AirphotoImageURL1, this.currentLoadedLake.AirphotoImageURL2, this.currentLoadedLake.AirphotoImageURL3, this.currentLoadedLake.ScreenMapImageURL0, this.currentLoadedLake.ScreenMapImageURL1, this.currentLoadedLake.ScreenMapImageURL2, this.currentLoadedLake.ScreenMapImageURL3, this.currentLoadedLake.ModelURL));
                }
                // The whole list is serialized and written even when nothing changed.
                string savedLakesFilesPath = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, this.savedLakesStorageFile);
                string fileStringToSave = JsonFx.Json.JsonWriter.Serialize(this.savedLakes);
                System.IO.File.WriteAllText(savedLakesFilesPath, fileStringToSave);
                NoBackup4Unity.ExcludeFromBackup(savedLakesFilesPath, false);
            }
            yield return base.StartCoroutine(this.LoadLakeFromFile(lakeId, this.currentLakeDisplay));
        }
    }
    /// <summary>
    /// Frees memory, hides each lake model and the Denmark map, and clears the plane textures. For
    /// the layout object matching the lake's Layout, it loads two tiles (four for Square) of the
    /// chosen display type from disk into lakePlaneMaterials, then sets up location, camera and
    /// height markers. The buttons are faded in and isLoadingLake cleared even when no layout
    /// matches.
    /// </summary>
    private System.Collections.IEnumerator LoadLakeFromFile(int lakeId, LayoutDisplay displayType)
    {
        this.isLoadingLake = true;
        UnityEngine.Resources.UnloadUnusedAssets();
        System.GC.Collect();
        foreach (LakeManager.LakeLayoutObject obj in this.Layouts)
        {
            obj.LakeModel.gameObject.SetActive(false);
        }
        this.Denmark.gameObject.SetActive(false);
        UnityEngine.Resources.UnloadUnusedAssets();
        System.GC.Collect();
        this.UnloadLakeTextures();
        foreach (LakeManager.LakeLayoutObject layout in this.Layouts)
        {
            if (layout.Layout == this.currentLoadedLake.Layout)
            {
                if (displayType == LayoutDisplay.Airphoto)
                {
                    string airphotoPath0 = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(this.currentLoadedLake.AirphotoImageURL0));
                    string airphotoPath1 = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(this.currentLoadedLake.AirphotoImageURL1));
                    string airphotoPath2 = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(this.currentLoadedLake.AirphotoImageURL2));
                    string airphotoPath3 = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(this.currentLoadedLake.AirphotoImageURL3));
                    string airPhotoTempPath0 = this.GetFileWithoutExtension(airphotoPath0) + ".jpg";
                    string airPhotoTempPath1 = this.GetFileWithoutExtension(airphotoPath1) + ".jpg";
                    string airPhotoTempPath2 = this.GetFileWithoutExtension(airphotoPath2) + ".jpg";
                    string airPhotoTempPath3 = this.GetFileWithoutExtension(airphotoPath3) + ".jpg";
                    if (System.IO.File.Exists(airphotoPath0))
                    {
                        System.IO.File.Move(airphotoPath0, airPhotoTempPath0);
                    }
                    if (System.IO.File.Exists(airphotoPath1))
                    {
                        System.IO.File.Move(airphotoPath1, airPhotoTempPath1);
                    }
                    NoBackup4Unity.ExcludeFromBackup(airPhotoTempPath0, false);
                    NoBackup4Unity.ExcludeFromBackup(airPhotoTempPath1, false);
                    if (this.currentLoadedLake.Layout == LayoutType.Square)
                    {
                        if (System.IO.File.Exists(airphotoPath2))
                        {
                            System.IO.File.Move(airphotoPath2, airPhotoTempPath2);
                        }
                        if (System.IO.File.Exists(airphotoPath3))
                        {
                            System.IO.File.Move(airphotoPath3, airPhotoTempPath3);
                        }
                        NoBackup4Unity.ExcludeFromBackup(airPhotoTempPath2, false);
                        NoBackup4Unity.ExcludeFromBackup(airPhotoTempPath3, false);
                    }
                    // Waits with no timeout, since this reads a local file.
                    this.www = new UnityEngine.WWW("file://" + airPhotoTempPath0);
                    while (!this.www.isDone)
                    {
                        yield return new UnityEngine.WaitForSeconds(0.1f);
                    }
                    // Loading adds 0.0625 per tile for Square (four tiles, 0.25 in total) and
                    // 0.125 per tile otherwise (two tiles, also 0.25).
                    if (this.currentLoadedLake.Layout == LayoutType.Square)
                    {
                        this.progressBar.sliderValue += 0.0625f;
                    }
                    else
                    {
                        this.progressBar.sliderValue += 0.125f;
                    }
                    // Materials 0 and 1 always receive tiles. Materials 2 and 3 do so only for
                    // Square layouts and otherwise keep the transparent texture set by
                    // UnloadLakeTextures.
                    this.lakePlaneMaterials[0].mainTexture = this.www.texture;
                    this.www = new UnityEngine.WWW("file://" + airPhotoTempPath1);
                    while (!this.www.isDone)
                    {
                        yield return new UnityEngine.WaitForSeconds(0.1f);
                    }
                    if (this.currentLoadedLake.Layout == LayoutType.Square)
                    {
                        this.progressBar.sliderValue += 0.0625f;
                    }
                    else
                    {
                        this.progressBar.sliderValue += 0.125f;
                    }
                    this.lakePlaneMaterials[1].mainTexture = this.www.texture;
                    if (this.currentLoadedLake.Layout == LayoutType.Square)
                    {
                        this.www = new UnityEngine.WWW("file://" + airPhotoTempPath2);
                        while (!this.www.isDone)
                        {
                            yield return new UnityEngine.WaitForSeconds(0.1f);
                        }
                        this.progressBar.sliderValue += 0.0625f;
                        this.lakePlaneMaterials[2].mainTexture = this.www.texture;
                        this.www = new UnityEngine.WWW("file://" + airPhotoTempPath3);
                        while (!this.www.isDone)
                        {
                            yield return new UnityEngine.WaitForSeconds(0.1f);
                        }
                        this.progressBar.sliderValue += 0.0625f;
                        this.lakePlaneMaterials[3].mainTexture = this.www.texture;
                    }
                    if (System.IO.File.Exists(airPhotoTempPath0))
                    {
                        System.IO.File.Move(airPhotoTempPath0, airphotoPath0);
                    }
                    if (System.IO.File.Exists(airPhotoTempPath1))
                    {
                        System.IO.File.Move(airPhotoTempPath1, airphotoPath1);
                    }
                    NoBackup4Unity.ExcludeFromBackup(airphotoPath0, false);
                    NoBackup4Unity.ExcludeFromBackup(airphotoPath1, false);
                    if (this.currentLoadedLake.Layout == LayoutType.Square)
                    {
                        if (System.IO.File.Exists(airPhotoTempPath2))
                        {
                            System.IO.File.Move(airPhotoTempPath2, airphotoPath2);
                        }
                        if (System.IO.File.Exists(airPhotoTempPath3))
                        {
                            System.IO.File.Move(airPhotoTempPath3, airphotoPath3);
                        }
                        NoBackup4Unity.ExcludeFromBackup(airphotoPath2, false);
                        NoBackup4Unity.ExcludeFromBackup(airphotoPath3, false);
                    }
                }
                else
                {
                    // Screen maps go through the same rename, load and rename-back sequence as the
                    // air photos.
                    string screenmapPath0 = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(this.currentLoadedLake.ScreenMapImageURL0));
                    string screenmapPath1 = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(this.currentLoadedLake.ScreenMapImageURL1));
                    string screenmapPath2 = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(this.currentLoadedLake.ScreenMapImageURL2));
                    string screenmapPath3 = this.GetSavedFilePath(lakeId, this.GetOnlineFileName(this.currentLoadedLake.ScreenMapImageURL3));
                    string screenMapTempPath0 = this.GetFileWithoutExtension(screenmapPath0) + ".jpg";
                    string screenMapTempPath1 = this.GetFileWithoutExtension(screenmapPath1) + ".jpg";
                    string screenMapTempPath2 = this.GetFileWithoutExtension(screenmapPath2) + ".jpg";
                    string screenMapTempPath3 = this.GetFileWithoutExtension(screenmapPath3) + ".jpg";
                    if (System.IO.File.Exists(screenmapPath0))
                    {
                        System.IO.File.Move(screenmapPath0, screenMapTempPath0);
                    }
                    if (System.IO.File.Exists(screenmapPath1))
                    {
                        System.IO.File.Move(screenmapPath1, screenMapTempPath1);
                    }
                    NoBackup4Unity.ExcludeFromBackup(screenMapTempPath0, false);
                    NoBackup4Unity.ExcludeFromBackup(screenMapTempPath1, false);
                    if (this.currentLoadedLake.Layout == LayoutType.Square)
                    {
                        if (System.IO.File.Exists(screenmapPath2))
                        {
                            System.IO.File.Move(screenmapPath2, screenMapTempPath2);
                        }
                        if (System.IO.File.Exists(screenmapPath3))
                        {
                            System.IO.File.Move(screenmapPath3, screenMapTempPath3);
                        }
                        NoBackup4Unity.ExcludeFromBackup(screenMapTempPath2, false);
                        NoBackup4Unity.ExcludeFromBackup(screenMapTempPath3, false);
                    }
                    this.www = new UnityEngine.WWW("file://" + screenMapTempPath0);
                    while (!this.www.isDone)
                    {
                        yield return new UnityEngine.WaitForSeconds(0.1f);
                    }
                    if (this.currentLoadedLake.Layout == LayoutType.Square)
                    {
                        this.progressBar.sliderValue += 0.0625f;
                    }
                    else
                    {
                        this.progressBar.sliderValue += 0.125f;
                    }
                    this.lakePlaneMaterials[0].mainTexture = this.www.texture;
                    this.www = new UnityEngine.WWW("file://" + screenMapTempPath1);
                    while (!this.www.isDone)
                    {
                        yield return new UnityEngine.WaitForSeconds(0.1f);
                    }
                    if (this.currentLoadedLake.Layout == LayoutType.Square)
                    {
                        this.progressBar.sliderValue += 0.0625f;
                    }
                    else
                    {
                        this.progressBar.sliderValue += 0.125f;
                    }
                    this.lakePlaneMaterials[1].mainTexture = this.www.texture;
                    if (this.currentLoadedLake.Layout == LayoutType.Square)
                    {
                        this.www = new UnityEngine.WWW("file://" + screenMapTempPath2);
                        while (!this.www.isDone)
                        {
                            yield return new UnityEngine.WaitForSeconds(0.1f);
                        }
                        this.progressBar.sliderValue += 0.0625f;
                        this.lakePlaneMaterials[2].mainTexture = this.www.texture;
                        this.www = new UnityEngine.WWW("file://" + screenMapTempPath3);
                        while (!this.www.isDone)
                        {
                            yield return new UnityEngine.WaitForSeconds(0.1f);
                        }
                        this.progressBar.sliderValue += 0.0625f;
                        this.lakePlaneMaterials[3].mainTexture = this.www.texture;
                    }
                    if (System.IO.File.Exists(screenMapTempPath0))
                    {
                        System.IO.File.Move(screenMapTempPath0, screenmapPath0);
                    }
                    if (System.IO.File.Exists(screenMapTempPath1))
                    {
                        System.IO.File.Move(screenMapTempPath1, screenmapPath1);
                    }
                    NoBackup4Unity.ExcludeFromBackup(screenmapPath0, false);
                    NoBackup4Unity.ExcludeFromBackup(screenmapPath1, false);
                    if (this.currentLoadedLake.Layout == LayoutType.Square)
                    {
                        if (System.IO.File.Exists(screenMapTempPath2))
                        {
                            System.IO.File.Move(screenMapTempPath2, screenmapPath2);
                        }
                        if (System.IO.File.Exists(screenMapTempPath3))
                        {
                            System.IO.File.Move(screenMapTempPath3, screenmapPath3);
                        }
                        NoBackup4Unity.ExcludeFromBackup(screenmapPath2, false);
                        NoBackup4Unity.ExcludeFromBackup(screenmapPath3, false);
                    }
                }
                // Passes each corner's y component before its x component.
                GetLocation.Instance.GoToLakeLayout(this.currentLoadedLake.Layout, this.currentLoadedLake.GPSLowerLeftLongLat.y, this.currentLoadedLake.GPSLowerLeftLongLat.x, this.currentLoadedLake.GPSUpperRightLongLat.y, this.currentLoadedLake.GPSUpperRightLongLat.x);
                layout.LakeModel.SetActive(true);
                SlidingZoomCamera.Instance.AnimateToPostion(SlidingZoomCamera.Instance.StartPosition, -0.7f, null);
                this.LoadLakeHeightMakers();
                // Forces the bar to 1 whatever the earlier increments added up to.
                this.progressBar.sliderValue = 1f;
                this.loadPanel.SetActive(false);
            }
        }
        this.FadeButtonsLake(true);
        this.isLoadingLake = false;
    }
    /// <summary>
    /// Points each plane material at the transparent texture before destroying the old one, so no
    /// material keeps a destroyed texture. The true argument allows asset textures to be destroyed
    /// as well.
    /// </summary>
    private void UnloadLakeTextures()
    {
        foreach (UnityEngine.Material material in this.lakePlaneMaterials)
        {
            UnityEngine.Texture t = material.mainTexture;
            material.mainTexture = this.transparent;
            UnityEngine.Object.DestroyImmediate(t, true);
        }
        System.GC.Collect();
        UnityEngine.Resources.UnloadUnusedAssets();
    }
    /// <summary>
    /// Places one marker per UnityHeightMarker of the current lake. The first goes into the
    /// template heightMarkerObject, and each later one is a clone tracked in currentHeightMarkers.
    /// The flag makes repeated calls, such as from the reload SetMapDisplay starts, do nothing
    /// until DestroyLakeHeightMakers resets it.
    /// </summary>
    public void LoadLakeHeightMakers()
    {
        if (!this.hasLoadedHeightMarkers)
        {
            this.currentHeightMarkers = new System.Collections.Generic.List<LakeHeightMarker>();
            foreach (UnityHeightMarker marker in this.currentLoadedLake.HeightMarkers)
            {
                if (this.currentNumHeightMarker == 0)
                {
                    this.heightMarkerObject.LakeWorldPosition = marker.Position;
                    this.heightMarkerObject.SetText(marker.Depth);
                }
                else
                {
                    // Clones are parented to the UI camera object through NGUITools.AddChild.
                    UnityEngine.GameObject markerObject = NGUITools.AddChild(this.uiCamera.gameObject, this.heightMarkerObject.gameObject);
                    LakeHeightMarker newMarker = markerObject.GetComponent<LakeHeightMarker>();
                    newMarker.LakeWorldPosition = marker.Position;
                    newMarker.SetText(marker.Depth);
                    this.currentHeightMarkers.Add(newMarker);
                }
                this.currentNumHeightMarker++;
            }
        }
        // Set even when the lake has no markers.
        this.hasLoadedHeightMarkers = true;
    }
    /// <summary>
    /// Destroys only the clones. The template stays and is reused by the next LoadLakeHeightMakers,
    /// because the counter returns to 0.
    /// </summary>
    public void DestroyLakeHeightMakers()
    {
        foreach (LakeHeightMarker marker in this.currentHeightMarkers)
        {
            UnityEngine.Object.DestroyImmediate(marker.gameObject);
        }
        this.currentHeightMarkers.Clear();
        this.currentNumHeightMarker = 0;
        this.hasLoadedHeightMarkers = false;
    }
    /// <summary>
    /// Returns to the overview without unloading textures or markers.
    /// </summary>
    public void CancelLakeLoad()
    {
        this.FadeButtonsDenmark(true);
        this.Denmark.SetActive(true);
        this.lakeDisplayer.StartDisplaying();
        GetLocation.Instance.GoBackToDenmark();
    }
    /// <summary>
    /// Tears down the lake view. currentLoadedLake must be non-null because its Layout is read. It
    /// is cleared afterwards, so SetMapDisplay takes the Denmark branch from then on.
    /// </summary>
    public void CloseLakeView()
    {
        this.DestroyLakeHeightMakers();
        this.heightMarkerObject.StopAnimating();
        this.UnloadLakeTextures();
        this.lakeDisplayer.SetPanel(DisplayLakes.PanelDisplayState.none);
        foreach (LakeManager.LakeLayoutObject layout in this.Layouts)
        {
            if (layout.Layout == this.currentLoadedLake.Layout)
            {
                layout.LakeModel.SetActive(false);
            }
        }
        this.currentLoadedLake = null;
        this.FadeButtonsLake(false);
    }
    public void CloseDenmark()
    {
        this.Denmark.SetActive(false);
        this.FadeButtonsDenmark(false);
        this.lakeDisplayer.StopDisplaying();
    }
    /// <summary>
    /// Reapplies the last display type. With no lake loaded, SetMapDisplay loads the Denmark
    /// textures.
    /// </summary>
    public void OpenDenmark()
    {
        this.Denmark.SetActive(true);
        this.FadeButtonsDenmark(true);
        this.SetMapDisplay(this.currentLakeDisplay);
        this.lakeDisplayer.StartDisplaying();
        if (GetLocation.Instance != null)
        {
            GetLocation.Instance.GoBackToDenmark();
        }
    }
    /// <summary>
    /// Coroutine version of closing the lake view and opening the overview, with progress steps of
    /// 0, 0.5, 0.8 and 1 and two short waits. Clearing currentLoadedLake before SetMapDisplay makes
    /// it load the Denmark textures instead of reloading the lake.
    /// </summary>
    public System.Collections.IEnumerator BackToDenmark()
    {
        this.progressBar.sliderValue = 0f;
        this.progressBar.gameObject.SetActive(true);
        this.DestroyLakeHeightMakers();
        yield return new UnityEngine.WaitForSeconds(0.05f);
        this.heightMarkerObject.StopAnimating();
        this.UnloadLakeTextures();
        this.progressBar.sliderValue = 0.5f;
        this.lakeDisplayer.SetPanel(DisplayLakes.PanelDisplayState.none);
        foreach (LakeManager.LakeLayoutObject layout in this.Layouts)
        {
            if (layout.Layout == this.currentLoadedLake.Layout)
            {
                layout.LakeModel.SetActive(false);
            }
        }
        this.progressBar.sliderValue = 0.8f;
        this.currentLoadedLake = null;
        this.Denmark.SetActive(true);
        this.SetMapDisplay(this.currentLakeDisplay);
        yield return new UnityEngine.WaitForSeconds(0.15f);
        this.lakeDisplayer.StartDisplaying();
        this.progressBar.sliderValue = 1f;
        this.FadeButtonsLake(false);
        this.FadeButtonsDenmark(true);
        GetLocation.Instance.GoBackToDenmark();
        this.loadPanel.SetActive(false);
        yield return true;
    }
    /// <summary>
    /// With a lake loaded, starts LoadLakeFromFile for the new display type without waiting for it,
    /// and recolors markers white on air photos and black on screen maps. Otherwise it loads the
    /// Denmark tiles, and the choice is stored in currentLakeDisplay in both cases.
    /// </summary>
    public void SetMapDisplay(LayoutDisplay displayType)
    {
        if (this.currentLoadedLake != null)
        {
            base.StartCoroutine(this.LoadLakeFromFile(this.currentLoadedLake.Id, displayType));
            // The template marker is recolored alongside each clone.
            foreach (LakeHeightMarker height in this.currentHeightMarkers)
            {
                switch (displayType)
                {
                    case LayoutDisplay.Airphoto:
                        this.heightMarkerObject.ChangeToColor(UnityEngine.Color.white);
                        height.ChangeToColor(UnityEngine.Color.white);
                        break;
                    case LayoutDisplay.Screenmap:
                        this.heightMarkerObject.ChangeToColor(UnityEngine.Color.black);
                        height.ChangeToColor(UnityEngine.Color.black);
                        break;
                }
            }
        }
        else
        {
            // Clears the lake-plane textures, not the Denmark materials, before loading.
            this.UnloadLakeTextures();
            int index = 0;
            foreach (string resourceName in this.resourceNames)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (displayType == LayoutDisplay.Screenmap)
                    {
                        // Material j + 4 × index gets resource <name><j+1>, plus _screen for
                        // screen maps. The second region's third tile (index 1, j 2) goes to
                        // material 6.
                        this.denmarkMaterials[j + (index * 4)].mainTexture = UnityEngine.Resources.Load(resourceName + (j + 1) + "_screen") as UnityEngine.Texture;
                    }
                    else
                    {
                        this.denmarkMaterials[j + (index * 4)].mainTexture = UnityEngine.Resources.Load(resourceName + (j + 1)) as UnityEngine.Texture;
                    }
                    UnityEngine.Resources.UnloadUnusedAssets();
                }
                index++;
            }
            if (displayType == LayoutDisplay.Screenmap)
            {
                // Material 12 holds the water texture, with a different resource for each display
                // type.
                this.denmarkMaterials[12].mainTexture = UnityEngine.Resources.Load("Water/Water-plain") as UnityEngine.Texture;
            }
            else
            {
                this.denmarkMaterials[12].mainTexture = UnityEngine.Resources.Load("Water/Water2") as UnityEngine.Texture;
            }
            UnityEngine.Resources.UnloadUnusedAssets();
        }
        this.currentLakeDisplay = displayType;
    }
    /// <summary>
    /// Checks in order: no connectivity, an exhausted budget (timeWaited is the remaining time
    /// callers pass in, so 0 or below means a timeout), a non-empty error string, then empty text.
    /// Any exception while reading the request also counts as an error. Returns false only when
    /// none of these apply.
    /// </summary>
    public static bool WWWHasError(UnityEngine.WWW wwwRequest, float timeWaited)
    {
        if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
        {
            UnityEngine.Debug.LogError("WWW failed due to internet not reachable");
            return true;
        }
        if (timeWaited <= 0f)
        {
            UnityEngine.Debug.LogError("WWW failed due to timeout = " + timeWaited);
            return true;
        }
        try
        {
            if (wwwRequest.error != null && wwwRequest.error != string.Empty)
            {
                UnityEngine.Debug.LogError(wwwRequest.error + " on " + wwwRequest.url);
                return true;
            }
            // An empty body counts as a failure even when the server reported no error.
            if (wwwRequest.text == string.Empty)
            {
                UnityEngine.Debug.Log("WWW text was empty " + wwwRequest.text);
                return true;
            }
        }
        catch
        {
            UnityEngine.Debug.LogError("Something failed when trying to read www");
            return true;
        }
        return false;
    }
    /// <summary>
    /// Pairs a lake model with the layout type it renders. LoadLakeFromFile, CloseLakeView and
    /// BackToDenmark show or hide the model whose Layout equals the current lake's.
    /// </summary>
    [System.Serializable]
    public class LakeLayoutObject
    {
        public UnityEngine.GameObject LakeModel;
        public LayoutType Layout;
        public LakeLayoutObject(UnityEngine.GameObject obj, LayoutType layout)
        {
            this.LakeModel = obj;
            this.Layout = layout;
        }
    }
    [System.Serializable]
    public class MapDisplaySwitch
    {
        public LayoutDisplay mapLayout;
        public UnityEngine.Texture texture;
        public UnityEngine.Material material;
    }
    /// <summary>
    /// Set by FadeButtonsDenmark, FadeButtonsLake and DisplayLakeToggle.
    /// </summary>
    public enum DisplayState
    {
        Map,
        Menu
    }
}
