// The example that plays Unity's part: it builds the objects the scripts expect, wires them as
// their fields say (as the app's scene would), then runs the frame loop on typed commands from
// standard input. Unity loads a scene with every field set before any Awake runs, so the scene is
// built under inactive roots and woken at the end.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scene
{
    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// Build has to finish before Player.Run reads any command. By then every object exists, every
    /// field is set and the roots have been activated.
    /// </summary>
    public static void Main()
    {
        // Standard output is encoded as UTF-8, whatever the console's default encoding is.
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Build();
        Player.Run(Console.In, Console.Out);
    }

    /// <summary>
    /// Only a node without a parent ignores the active argument. Node("World") becomes an inactive
    /// root that waits in roots for the end of Build. Node("Denmark", world, false) becomes a child
    /// with its own flag off, so it stays hidden even after World is activated.
    /// </summary>
    static GameObject Node(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent == null)
        {
            // Roots start inactive so that nothing under them runs while the rest of the scene is
            // still being wired. Build activates them all at its end.
            go.SetActive(false);
            roots.Add(go);
        }
        else
        {
            // A child's own active flag is set here. It only takes effect in the hierarchy once
            // its root has been activated.
            go.transform.parent = parent.transform;
            go.SetActive(active);
        }
        return go;
    }

    /// <summary>
    /// This helper returns the new component, so callers can set its fields in the same expression.
    /// </summary>
    static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Each label gets a line width of 500. The text is empty unless one is passed in.
    /// </summary>
    static UILabel Label(string name, GameObject parent, string text = "")
    {
        UILabel label = Add<UILabel>(Node(name, parent));
        label.text = text;
        label.lineWidth = 500;
        return label;
    }

    /// <summary>A clickable object: NGUI clicks reach objects with a collider.</summary>
    static GameObject Button(string name, GameObject parent, bool active = true)
    {
        GameObject go = Node(name, parent, active);
        // The collider is 200 by 60 with no depth. Every object built through Button, and through
        // MenuButton, gets one.
        Add<BoxCollider>(go).size = new Vector3(200, 60, 0);
        return go;
    }

    /// <summary>
    /// Each sprite is scaled to 600 by 100. The sprite name is "Background" unless another is
    /// passed in.
    /// </summary>
    static UISprite Sprite(string name, GameObject parent, string spriteName = "Background")
    {
        UISprite sprite = Add<UISprite>(Node(name, parent));
        sprite.spriteName = spriteName;
        sprite.transform.localScale = new Vector3(600, 100, 1);
        return sprite;
    }

    /// <summary>
    /// The alpha tween is added disabled, so it does not play until something enables it. Receiver
    /// and callback stay null unless both are passed; only the pop-up's fade gets them.
    /// </summary>
    static TweenAlpha Fade(GameObject go, GameObject receiver = null, string callWhenFinished = null)
    {
        TweenAlpha tween = Add<TweenAlpha>(go);
        tween.duration = 0.2f;
        tween.enabled = false;
        tween.eventReceiver = receiver;
        tween.callWhenFinished = callWhenFinished;
        return tween;
    }

    /// <summary>
    /// This is the same setup as Fade, for a scale tween. Only the search box tween passes a
    /// receiver and a callback name.
    /// </summary>
    static TweenScale Pop(GameObject go, GameObject receiver = null, string callWhenFinished = null)
    {
        TweenScale tween = Add<TweenScale>(go);
        tween.duration = 0.2f;
        tween.enabled = false;
        tween.eventReceiver = receiver;
        tween.callWhenFinished = callWhenFinished;
        return tween;
    }

    /// <summary>
    /// MenuButton builds a clickable object with a child "Label" and a SimpleMenuButton. That
    /// button holds the main menu and the state it leads to. It is always created active; the map's
    /// back buttons are hidden afterwards by hand.
    /// </summary>
    static SimpleMenuButton MenuButton(string name, GameObject parent, MainMenu menu, MainMenu.MenuState toState)
    {
        GameObject go = Button(name, parent);
        Label("Label", go);
        SimpleMenuButton button = Add<SimpleMenuButton>(go);
        button.menu = menu;
        button.toState = toState;
        return button;
    }

    /// <summary>
    /// The text field gets a UIInput and a child "Label", but no collider. The code input gets a
    /// collider separately.
    /// </summary>
    static UIInput TextField(string name, GameObject parent)
    {
        GameObject go = Node(name, parent);
        UIInput input = Add<UIInput>(go);
        input.label = Label("Label", go);
        return input;
    }

    /// <summary>The row background that ScaleLakeItem fits to the screen, with the row's labels and button.</summary>
    static ScaleLakeItem RowScaler(GameObject row, UIImageButton button, params UILabel[] labels)
    {
        // The scaler lives on a new "Background" sprite child of the row, not on the row itself.
        // Its button and labels are the row's parts passed in by the caller.
        GameObject background = Sprite("Background", row).gameObject;
        ScaleLakeItem scaler = Add<ScaleLakeItem>(background);
        scaler.button = button;
        scaler.labels = labels;
        return scaler;
    }

    /// <summary>A scrolling list: Panel (UIDraggablePanel) / Grid (UIGrid, sorted by name).</summary>
    static GameObject List(GameObject parent)
    {
        // The panel gets both a draggable panel and a clipping UIPanel.
        GameObject panel = Node("Panel", parent);
        Add<UIDraggablePanel>(panel);
        // In NGUI's clipRange the first two values are the centre and the last two the size, so
        // this is a 640 by 700 area centred on the panel.
        Add<UIPanel>(panel).clipRange = new Vector4(0, 0, 640, 700);
        GameObject grid = Node("Grid", panel);
        Add<UIGrid>(grid).sorted = true;
        // The grid is returned, not the panel, so callers put their row template directly under
        // the grid.
        return grid;
    }

    /// <summary>
    /// This is a plain object, not a component. It pairs a label with the key string that a menu's
    /// Labels array carries.
    /// </summary>
    static UILabelAppLocale Locale(UILabel label, string key)
    {
        return new UILabelAppLocale { UILabel = label, AppLocaleString = key };
    }

    /// <summary>
    /// The names run from prefix plus 0 up to prefix plus count minus 1. For example,
    /// Materials("Lake", 4) gives Lake0, Lake1, Lake2 and Lake3.
    /// </summary>
    static Material[] Materials(string prefix, int count)
    {
        Material[] materials = new Material[count];
        for (int i = 0; i < count; i++)
            materials[i] = new Material { name = prefix + i };
        return materials;
    }

    /// <summary>
    /// Each plane uses the material at its own index, so count must not exceed materials.Length.
    /// Otherwise the loop throws IndexOutOfRangeException.
    /// </summary>
    static void Planes(GameObject parent, Material[] materials, int count)
    {
        for (int i = 0; i < count; i++)
            Add<MeshRenderer>(Node("Plane" + i, parent)).sharedMaterial = materials[i];
    }

    /// <summary>
    /// Build wires every field while the roots are inactive and activates them only on its last
    /// lines. The steps after this follow the order in which the menus reference each other. For
    /// example, the news piece page is built before the news list because the read button needs its
    /// labels.
    /// </summary>
    public static void Build()
    {
        // Clearing the list means a second Build only activates the roots it creates itself.
        roots.Clear();
        // Services that live for the whole app.
        GameObject localizationObject = Node("AppLocalization");
        Add<AppLocalization>(localizationObject);

        GameObject managerObject = Node("LakeManager");
        LakeManager manager = Add<LakeManager>(managerObject);
        LakePurchase purchase = Add<LakePurchase>(managerObject);
        purchase.productIdentifiers = new[] { "lakemap.package.dk.001", "lakemap.package.dk.002" };
        // The purchase component shares the LakeManager object and is also handed to the buy, code
        // and sync buttons further down.
        manager.lakePurchase = purchase;
        manager.transparent = new Texture2D { name = "transparent" };

        GameObject previewObject = Node("PreviewManager");
        PreviewManager previewManager = Add<PreviewManager>(previewObject);
        previewManager.defaultTexture = new Texture2D { name = "default-preview" };

        // The world: the Denmark map, the three lake layouts and the GPS marker.
        GameObject world = Node("World");
        // The Denmark map is stored both in the single field and appended to the
        // DenmarkWorldObject list.
        GameObject denmark = Node("Denmark", world, false);
        manager.Denmark = denmark;
        manager.DenmarkWorldObject.Add(denmark);
        // The same 13-element array is kept on the manager and used as each Denmark plane's shared
        // material, one per plane.
        manager.denmarkMaterials = Materials("Denmark", 13);
        Planes(denmark, manager.denmarkMaterials, 13);
        manager.lakePlaneMaterials = Materials("Lake", 4);
        // Each layout gets its own hidden model, named "Lake" plus the layout: LakeWide, LakeTall
        // and LakeSquare. All three share one array of four lake materials.
        foreach (LayoutType layout in new[] { LayoutType.Wide, LayoutType.Tall, LayoutType.Square })
        {
            GameObject model = Node("Lake" + layout, world, false);
            // Square models get four planes (Lake0 to Lake3). Wide and Tall get two planes, using
            // only Lake0 and Lake1.
            Planes(model, manager.lakePlaneMaterials, layout == LayoutType.Square ? 4 : 2);
            manager.Layouts.Add(new LakeManager.LakeLayoutObject(model, layout));
        }
        GameObject marker = Node("PositionMarker", world, false);
        Label("Label", marker);
        GameObject locationObject = Node("GetLocation");
        GetLocation location = Add<GetLocation>(locationObject);
        location.positionMarker = marker;
        // Four half-size vectors are given, each with y set to zero.
        location.mapHalfSizes = new[] { new Vector3(1.5f, 0, 1f), new Vector3(1f, 0, 0.6f), new Vector3(0.6f, 0, 1f), new Vector3(1f, 0, 1f) };

        GameObject cameraObject = Node("Main Camera");
        cameraObject.transform.position = new Vector3(0, 1.4f, 0);
        SlidingZoomCamera slidingCamera = Add<SlidingZoomCamera>(cameraObject);

        // The UI.
        GameObject ui = Node("UI Root");
        manager.uiCamera = Add<UICamera>(ui);
        // The height marker starts hidden. Its script keeps a child label and is handed to the
        // manager.
        GameObject heightMarker = Node("HeightMarker", ui, false);
        LakeHeightMarker heightMarkerScript = Add<LakeHeightMarker>(heightMarker);
        heightMarkerScript.depthLabel = Label("Label", heightMarker);
        manager.heightMarkerObject = heightMarkerScript;

        GameObject menusObject = Node("Menus", ui);
        MainMenu mainMenu = Add<MainMenu>(menusObject);
        List<MainMenu.MenuObject> menus = new List<MainMenu.MenuObject>();
        // Menu creates a menu object under Menus, adds a disabled fade to it and records its state
        // in the local list. That list reaches mainMenu only at the ToArray call near the end, so
        // every Menu call has to come before that point.
        Func<string, MainMenu.MenuState, bool, GameObject> Menu = (name, state, active) =>
        {
            GameObject go = Node(name, menusObject, active);
            Fade(go);
            menus.Add(new MainMenu.MenuObject { gameObject = go, state = state });
            return go;
        };

        // Main menu.
        GameObject main = Menu("Main", MainMenu.MenuState.Main, true);
        mainMenu.loadLabel = Label("LoadingLabel", menusObject, "Loading...");
        List<Collider> mainColliders = new List<Collider>();
        // Each button is named after its state, for example "LakePurchaseButton". Every one starts
        // with its collider disabled, and each collider is collected in order into
        // mainMenu.buttonColliders.
        foreach (MainMenu.MenuState state in new[] { MainMenu.MenuState.MapDisplay, MainMenu.MenuState.LakePurchase, MainMenu.MenuState.PurchasedLakes, MainMenu.MenuState.FavoritesLakes, MainMenu.MenuState.News, MainMenu.MenuState.Contact, MainMenu.MenuState.LakeSynkronizeMenu })
        {
            SimpleMenuButton button = MenuButton(state + "Button", main, mainMenu, state);
            button.collider.enabled = false;
            mainColliders.Add(button.collider);
        }
        // The lookup depends on the name built from the state's ToString. If the enum member were
        // renamed, FindChild would return null, and reading .gameObject would throw.
        Add<PurchaseMapsButton>(main.transform.FindChild("LakePurchaseButton").gameObject);
        mainMenu.buttonColliders = mainColliders.ToArray();

        // The lake's menu, its info page, and the single lake and package pages.
        GameObject lakeMenuObject = Menu("LakeMenu", MainMenu.MenuState.LakeMenu, false);
        LakeMenu lakeMenu = Add<LakeMenu>(lakeMenuObject);
        lakeMenu.titleLabel = Label("TitleLabel", lakeMenuObject);
        // The open-lake button points back at this menu with the LakeMenu state. Its
        // lakeBackButton is set later, once the map's lake buttons exist.
        GameObject openLakeObject = Button("OpenLakeButton", lakeMenuObject);
        OpenLakeButton openLakeButton = Add<OpenLakeButton>(openLakeObject);
        openLakeButton.menu = lakeMenu;
        openLakeButton.state = MainMenu.MenuState.LakeMenu;
        MenuButton("InfoButton", lakeMenuObject, mainMenu, MainMenu.MenuState.LakeInfoMenu);
        lakeMenu.backButton = MenuButton("Back", lakeMenuObject, mainMenu, MainMenu.MenuState.Main);

        GameObject infoObject = Menu("LakeInfo", MainMenu.MenuState.LakeInfoMenu, false);
        LakeInfoMenu info = Add<LakeInfoMenu>(infoObject);
        lakeMenu.infoMenu = info;
        info.lakeTitleLabel = Label("TitleLabel", infoObject);
        info.lakePlacesLabel = Label("PlacesLabel", infoObject);
        // Each title label here is paired with a localization key below. The matching value label
        // goes to a field of the info menu.
        UILabel fishTitle = Label("FishTitle", infoObject);
        info.FishLabel = Label("FishLabel", infoObject);
        UILabel creeksInTitle = Label("CreeksInTitle", infoObject);
        info.CreeksInLabel = Label("CreeksInLabel", infoObject);
        UILabel creeksOutTitle = Label("CreeksOutTitle", infoObject);
        info.CreeksOutLabel = Label("CreeksOutLabel", infoObject);
        UILabel sizeTitle = Label("SizeTitle", infoObject);
        info.sizeLabel = Label("SizeLabel", infoObject);
        UILabel depthTitle = Label("DepthTitle", infoObject);
        info.depthLabel = Label("DepthLabel", infoObject);
        GameObject favorite = Button("FavoriteCheckbox", infoObject);
        UILabel favoriteLabel = Label("Label", favorite);
        // The checkbox lives on the same object as the FavoriteCheckbox collider. Its event
        // receiver is the info page itself.
        info.lakeFavorittedCheckbox = Add<UICheckbox>(favorite);
        info.lakeFavorittedCheckbox.eventReceiver = infoObject;
        info.Labels = new[] { Locale(fishTitle, "lakeinfo_fish"), Locale(creeksInTitle, "lakeinfo_creeks_in"), Locale(creeksOutTitle, "lakeinfo_creeks_out"), Locale(sizeTitle, "lakeinfo_size"), Locale(depthTitle, "lakeinfo_depth"), Locale(favoriteLabel, "lakeinfo_favorite") };
        info.backButton = MenuButton("Back", infoObject, mainMenu, MainMenu.MenuState.LakeMenu);
        FixUILabels fixLabels = Add<FixUILabels>(infoObject);
        // The two title labels are listed as left-aligned and the size and depth values as
        // right-aligned.
        fixLabels.leftAlignedLabels = new[] { info.lakeTitleLabel, info.lakePlacesLabel };
        fixLabels.rightAlignedLabels = new[] { info.sizeLabel, info.depthLabel };

        GameObject singleObject = Menu("LakeDetails", MainMenu.MenuState.LakeSinglePurchase, false);
        LakeSinglePurchaseMenu single = Add<LakeSinglePurchaseMenu>(singleObject);
        single.previewManager = previewManager;
        single.blackTexture = new Texture2D { name = "black" };
        // The preview is a UITexture on its own child node, next to the single-lake menu's black
        // texture.
        single.lakeTexture = Add<UITexture>(Node("Preview", singleObject));
        single.lakeTitleLabel = Label("TitleLabel", singleObject);
        single.lakePlacesLabel = Label("PlacesLabel", singleObject);
        UILabel singleSizeTitle = Label("SizeTitle", singleObject);
        single.sizeLabel = Label("SizeLabel", singleObject);
        UILabel postTitle = Label("PostNumbersTitle", singleObject);
        single.postNrLabel = Label("PostNumbersLabel", singleObject);
        UILabel featuresTitle = Label("FeaturesTitle", singleObject);
        single.featuresLabel = Label("FeaturesLabel", singleObject);
        single.Labels = new[] { Locale(singleSizeTitle, "lakeinfo_size"), Locale(postTitle, "lakeinfo_postnumbers"), Locale(featuresTitle, "lakeinfo_features") };
        // Back from a single lake leads to the buying menu, not to Main.
        single.backButton = MenuButton("Back", singleObject, mainMenu, MainMenu.MenuState.LakePurchase);

        GameObject packageObject = Menu("PackageDetails", MainMenu.MenuState.LakePackageMenu, false);
        LakePackageMenu packageMenu = Add<LakePackageMenu>(packageObject);
        packageMenu.packageTitleLabel = Label("TitleLabel", packageObject);
        UILabel contentsTitle = Label("ContentsTitle", packageObject);
        packageMenu.packageContentsLabel = Label("ContentsLabel", packageObject);
        UILabel packageFeaturesTitle = Label("FeaturesTitle", packageObject);
        packageMenu.packageContentsDecsLabel = Label("FeaturesLabel", packageObject);
        packageMenu.packagePriceLabel = Label("PriceLabel", packageObject);
        packageMenu.packageSavedLabel = Label("SavedLabel", packageObject);
        // The buy button is nested under Panel/Content, with both nodes created inline. Its child
        // label is made in the next lines and localized with "buy_lake".
        GameObject buyPackage = Button("BuyButton", Node("Content", Node("Panel", packageObject)));
        Add<BuyPackageButton>(buyPackage).purchaser = purchase;
        packageMenu.Labels = new[] { Locale(contentsTitle, "package_contents_title"), Locale(packageFeaturesTitle, "package_features"), Locale(Label("Label", buyPackage), "buy_lake") };
        // The package page's back button is not stored anywhere.
        MenuButton("Back", packageObject, mainMenu, MainMenu.MenuState.LakePurchase);

        // Buying: the three tabs.
        GameObject buyObject = Menu("BuyMenu", MainMenu.MenuState.LakePurchase, false);
        LakeBuyMenu buyMenu = Add<LakeBuyMenu>(buyObject);
        UILabel buyTitle = Label("Title", buyObject);
        GameObject tabs = Node("Tabs", buyObject);
        List<UIImageButton> tabButtons = new List<UIImageButton>();
        // Each tab is named after its state plus "Tab". It gets a LakeBuyTabButton with that
        // state, a UIImageButton whose normal sprite is "Tab", a "Tab" background and a label. The
        // image buttons are collected in the same order.
        foreach (LakeBuyMenu.BuyMenuState state in new[] { LakeBuyMenu.BuyMenuState.Subscribtion, LakeBuyMenu.BuyMenuState.Lakes, LakeBuyMenu.BuyMenuState.Packages })
        {
            GameObject tab = Button(state + "Tab", tabs);
            Add<LakeBuyTabButton>(tab).state = state;
            UIImageButton image = Add<UIImageButton>(tab);
            image.normalSprite = "Tab";
            Sprite("Background", tab, "Tab");
            Label("Label", tab);
            tabButtons.Add(image);
        }
        GameObject tabLineLeft = Node("TabLineLeft", buyObject);
        GameObject tabLineRight = Node("TabLineRight", buyObject);
        // TabParts applies the wiring shared by the three tab pages. ToArray runs on each call, so
        // each page gets its own array holding the same three buttons. It must run after the tab
        // loop has filled the list.
        Action<LakeBuyBehavoir> TabParts = tab =>
        {
            tab.menuTitle = buyTitle;
            tab.tabButtons = tabButtons.ToArray();
        };

        GameObject subscriptionObject = Node("Subscription", buyObject, false);
        BuySubscription subscription = Add<BuySubscription>(subscriptionObject);
        TabParts(subscription);
        subscription.lakePurcase = purchase;
        // The subscription page gets only the right tab line. The lakes and packages pages get
        // both lines.
        subscription.tabLineRight = tabLineRight.transform;
        subscription.background = Sprite("Background", subscriptionObject);
        subscription.infoTitle = Label("InfoTitle", subscriptionObject);
        subscription.infoTop = Label("InfoTop", subscriptionObject);
        subscription.infoBottom = Label("InfoBottom", subscriptionObject);
        subscription.infoSubscription = Label("InfoSubscription", subscriptionObject);
        List<UICheckbox> checkBoxes = new List<UICheckbox>();
        List<UILabel> checkBoxLabels = new List<UILabel>();
        // Each checkbox is named after its type and carries both a UICheckbox and a
        // SubScriptionButton with that type.
        foreach (BuySubscription.SubscriptionType type in new[] { BuySubscription.SubscriptionType.MonthX1, BuySubscription.SubscriptionType.MonthX3, BuySubscription.SubscriptionType.MonthX6, BuySubscription.SubscriptionType.Year })
        {
            GameObject box = Button(type.ToString(), subscriptionObject);
            checkBoxes.Add(Add<UICheckbox>(box));
            Add<SubScriptionButton>(box).type = type;
            checkBoxLabels.Add(Label("Label", box));
        }
        // The first checkbox, MonthX1, is the one that starts checked.
        checkBoxes[0].startsChecked = true;
        subscription.checkBoxes = checkBoxes.ToArray();
        // checkBox1 to checkBox4 are the labels in loop order: MonthX1, MonthX3, MonthX6 and Year.
        subscription.checkBox1 = checkBoxLabels[0];
        subscription.checkBox2 = checkBoxLabels[1];
        subscription.checkBox3 = checkBoxLabels[2];
        subscription.checkBox4 = checkBoxLabels[3];
        GameObject buySubscription = Button("BuyButton", subscriptionObject);
        subscription.buyButton = Label("Label", buySubscription);
        Add<BuySubscriptionButton>(buySubscription).subscriptionMenu = subscription;

        // The code entry panel and the code result panel are hidden children of the subscription
        // page.
        GameObject codeMenu = Node("CodeMenu", subscriptionObject, false);
        UILabel codeText = Label("Text", codeMenu);
        UIInput codeInput = TextField("CodeInput", codeMenu);
        // TextField adds no collider, so one is added here to make the code input clickable.
        Add<BoxCollider>(codeInput.gameObject);
        GameObject useCode = Button("UseButton", codeMenu);
        UILabel useCodeLabel = Label("Label", useCode);
        Add<CodeLinkButton>(Button("LinkButton", codeMenu));
        GameObject codeResult = Node("CodeResult", subscriptionObject, false);
        UILabel codeResultText = Label("Text", codeResult);
        GameObject codeOk = Button("OkButton", codeResult);
        Add<CodeOkButton>(codeOk);
        // The check button gets the purchaser, the input, the result panel and its text, plus the
        // OK button's label, which is created inline.
        CheckCodeButton checkCode = Add<CheckCodeButton>(useCode);
        checkCode.purchaser = purchase;
        checkCode.codeInput = codeInput;
        checkCode.codeResultMenu = codeResult;
        checkCode.textLabel = codeResultText;
        checkCode.buttonLabel = Label("Label", codeOk);
        GameObject enterCode = Button("CodeButton", subscriptionObject);
        // The enter-code button gets the hidden code panel, that panel's text label, the input and
        // the use button's label.
        EnterCodeButton enterCodeButton = Add<EnterCodeButton>(enterCode);
        enterCodeButton.codeMenu = codeMenu;
        enterCodeButton.textLabel = codeText;
        enterCodeButton.inputTextLabel = codeInput;
        enterCodeButton.buttonLabel = useCodeLabel;

        GameObject lakesTab = Node("Lakes", buyObject, false);
        BuyLake buyLake = Add<BuyLake>(lakesTab);
        TabParts(buyLake);
        buyLake.tabLineLeft = tabLineLeft.transform;
        buyLake.tabLineRight = tabLineRight.transform;
        buyLake.searchInput = TextField("SearchInput", lakesTab);
        // The row sits directly under the grid returned by List. One row is built here, and its
        // LakeListItem is stored on BuyLake.
        GameObject lakeRow = Node("LakeRow", List(lakesTab));
        LakeListItem lakeItem = Add<LakeListItem>(lakeRow);
        lakeItem.headerLabel = Label("Header", lakeRow);
        lakeItem.contentLabel = Label("Content", lakeRow);
        lakeItem.priceLabel = Label("Price", lakeRow);
        GameObject lakeInfoObject = Button("InfoButton", lakeRow);
        lakeItem.infoButton = Add<LakeInfoListButton>(lakeInfoObject);
        lakeItem.infoButton.lakeMenuObject = lakeMenuObject;
        // This field gets the LakeSinglePurchaseMenu component. The favourite and bought rows'
        // OpenLake gets the page's GameObject instead.
        lakeItem.infoButton.purchaseMenuObject = single;
        lakeItem.openButtonLabel = Label("Label", lakeInfoObject);
        buyLake.lakeInfoButton = lakeItem;
        // The scaler fits the header and content labels only. The price label is not passed.
        buyLake.itemScaler = RowScaler(lakeRow, Add<UIImageButton>(lakeInfoObject), lakeItem.headerLabel, lakeItem.contentLabel);

        GameObject packagesTab = Node("Packages", buyObject, false);
        BuyPackage buyPackageTab = Add<BuyPackage>(packagesTab);
        TabParts(buyPackageTab);
        buyPackageTab.tabLineLeft = tabLineLeft.transform;
        buyPackageTab.tabLineRight = tabLineRight.transform;
        buyPackageTab.searchInput = TextField("SearchInput", packagesTab);
        GameObject packageRow = Node("PackageRow", List(packagesTab));
        LakePackageButton packageItem = Add<LakePackageButton>(packageRow);
        packageItem.headerLabel = Label("Header", packageRow);
        packageItem.contentLabel = Label("Content", packageRow);
        packageItem.priceLabel = Label("Price", packageRow);
        GameObject packageInfoObject = Button("InfoButton", packageRow);
        packageItem.lakeInfoButton = Add<LakePackageInfoButton>(packageInfoObject);
        packageItem.lakeInfoButton.menu = packageMenu;
        buyPackageTab.lakePackageButton = packageItem;
        buyPackageTab.itemScaler = RowScaler(packageRow, Add<UIImageButton>(packageInfoObject), packageItem.headerLabel, packageItem.contentLabel);
        // This array maps each buy state to the page object built for it above.
        buyMenu.menus = new[]
        {
            new LakeBuyMenu.BuyMenu { state = LakeBuyMenu.BuyMenuState.Subscribtion, menuObject = subscriptionObject },
            new LakeBuyMenu.BuyMenu { state = LakeBuyMenu.BuyMenuState.Lakes, menuObject = lakesTab },
            new LakeBuyMenu.BuyMenu { state = LakeBuyMenu.BuyMenuState.Packages, menuObject = packagesTab }
        };
        MenuButton("Back", buyObject, mainMenu, MainMenu.MenuState.Main);

        // Bought lakes and favourites: a list whose row template has an open button.
        Func<string, MainMenu.MenuState, GameObject> RowMenu = (name, state) =>
        {
            GameObject go = Menu(name, state, false);
            MenuButton("Back", go, mainMenu, MainMenu.MenuState.Main);
            return go;
        };
        // Row builds the row template inside its own List.
        Func<GameObject, string, MainMenu.MenuState, FavoriteLakeButton> Row = (menu, name, state) =>
        {
            GameObject row = Node(name, List(menu));
            // For PurchasedLakes the row gets a BoughtLakeButton; for any other state it gets a
            // FavoriteLakeButton. The cast needs BoughtLakeButton to be a FavoriteLakeButton,
            // otherwise it throws InvalidCastException.
            FavoriteLakeButton rowButton = (FavoriteLakeButton)row.AddComponent(state == MainMenu.MenuState.PurchasedLakes ? typeof(BoughtLakeButton) : typeof(FavoriteLakeButton));
            rowButton.lakeLabel = Label("TitleLabel", row);
            rowButton.contentsLabel = Label("ContentsLabel", row);
            GameObject open = Button("OpenButton", row);
            Label("Label", open);
            rowButton.lakeButton = Add<OpenLake>(open);
            rowButton.lakeButton.lakeMenuObject = lakeMenuObject;
            rowButton.lakeButton.lakeMenuBuyObject = singleObject;
            // The open button keeps the state of the list it sits in.
            rowButton.lakeButton.myState = state;
            return rowButton;
        };
        GameObject myLakesObject = RowMenu("MyLakes", MainMenu.MenuState.PurchasedLakes);
        LakesPurchasedMenu myLakes = Add<LakesPurchasedMenu>(myLakesObject);
        myLakes.menuTitle = Label("Title", myLakesObject);
        myLakes.searchInput = TextField("SearchInput", myLakesObject);
        // Casting back is valid because Row added a BoughtLakeButton for PurchasedLakes.
        BoughtLakeButton bought = (BoughtLakeButton)Row(myLakesObject, "BoughtRow", MainMenu.MenuState.PurchasedLakes);
        myLakes.boughtLakeButton = bought;
        myLakes.lakeScaler = RowScaler(bought.gameObject, Add<UIImageButton>(bought.lakeButton.gameObject), bought.lakeLabel, bought.contentsLabel);
        // The manager and the bought-lakes menu hold the same row.
        manager.boughtLakeButton = bought;

        GameObject favoritesObject = RowMenu("Favorites", MainMenu.MenuState.FavoritesLakes);
        FavoritesMenu favorites = Add<FavoritesMenu>(favoritesObject);
        favorites.menuTitle = Label("Title", favoritesObject);
        FavoriteLakeButton favoriteButton = Row(favoritesObject, "FavoriteRow", MainMenu.MenuState.FavoritesLakes);
        favorites.favoriteButton = favoriteButton;
        favorites.lakeScaler = RowScaler(favoriteButton.gameObject, Add<UIImageButton>(favoriteButton.lakeButton.gameObject), favoriteButton.lakeLabel, favoriteButton.contentsLabel);
        // The manager and the favourites menu share this row in the same way.
        manager.favoriteButton = favoriteButton;

        // News, a news piece, contact and restoring purchases.
        GameObject newsPieceObject = Menu("NewsPiece", MainMenu.MenuState.NewsPiece, false);
        UILabel pieceTitle = Label("TitleLabel", newsPieceObject);
        UILabel pieceTime = Label("TimeLabel", newsPieceObject);
        UILabel pieceContents = Label("ContentsLabel", newsPieceObject);
        Sprite("Background", newsPieceObject);
        Add<ScaleNewsPiece>(newsPieceObject);
        MenuButton("Back", newsPieceObject, mainMenu, MainMenu.MenuState.News);

        GameObject newsObject = Menu("News", MainMenu.MenuState.News, false);
        NewsManager news = Add<NewsManager>(newsObject);
        news.menuTitleLabel = Label("Title", newsObject);
        // Unlike List, this panel gets no UIPanel or UIDraggablePanel, only a NewsGrid on its
        // grid.
        GameObject newsGrid = Node("Grid", Node("Panel", newsObject));
        Add<NewsGrid>(newsGrid);
        // The row stays an active child of the grid and also serves as the news prefab.
        GameObject newsRow = Node("NewsRow", newsGrid);
        Add<NewsListItem>(newsRow);
        UILabel rowTitle = Label("TitleLabel", newsRow);
        UILabel rowContents = Label("ContentsLabel", newsRow);
        // The time label on the row is created but not kept.
        Label("TimeLabel", newsRow);
        GameObject read = Button("ReadButton", newsRow);
        NewsPieceButton readButton = Add<NewsPieceButton>(read);
        readButton.menu = mainMenu;
        readButton.toState = MainMenu.MenuState.NewsPiece;
        readButton.titleLabel = pieceTitle;
        readButton.timeLabel = pieceTime;
        readButton.contentsLabel = pieceContents;
        // The scaler returned for the news row is not stored.
        RowScaler(newsRow, Add<UIImageButton>(read), rowTitle, rowContents);
        news.newsPrefab = newsRow;
        MenuButton("Back", newsObject, mainMenu, MainMenu.MenuState.Main);

        GameObject contactObject = Menu("Contact", MainMenu.MenuState.Contact, false);
        ContactMenu contact = Add<ContactMenu>(contactObject);
        contact.contactTitleLabel = Label("Title", contactObject);
        GameObject contactPanel = Node("Panel", contactObject);
        // This panel clips to the same 640 by 700 area as the lists.
        Add<UIPanel>(contactPanel).clipRange = new Vector4(0, 0, 640, 700);
        Sprite("Background", contactPanel);
        contact.contactsLabel = Label("Text", contactPanel);
        Add<ScaleContact>(contactPanel);
        MenuButton("Back", contactObject, mainMenu, MainMenu.MenuState.Main);

        GameObject syncObject = Menu("Sync", MainMenu.MenuState.LakeSynkronizeMenu, false);
        LakeSyncronizeMenu sync = Add<LakeSyncronizeMenu>(syncObject);
        GameObject syncButton = Button("SyncButton", syncObject);
        Add<SyncronizeButton>(syncButton).lakePurchase = purchase;
        // The title, the info text and the sync button's label are all localized through this
        // menu's Labels.
        sync.Labels = new[] { Locale(Label("Title", syncObject), "sync_title"), Locale(Label("Info", syncObject), "sync_info"), Locale(Label("Label", syncButton), "sync_button") };
        MenuButton("Back", syncObject, mainMenu, MainMenu.MenuState.Main);

        // The map: one menu object for the Denmark map and the lake map, as MapMenu serves both.
        GameObject mapObject = Menu("Map", MainMenu.MenuState.MapDisplay, false);
        // This second entry points at the same object under the LakeMapMenu state, so
        // mainMenu.menus holds two entries for one GameObject with one fade.
        menus.Add(new MainMenu.MenuObject { gameObject = mapObject, state = MainMenu.MenuState.LakeMapMenu });
        MapMenu mapMenu = Add<MapMenu>(mapObject);
        mainMenu.mapMenu = mapMenu;

        // The map's UI stays beside the menus: LakeManager shows and hides its parts.
        GameObject mapUI = Node("MapUI", ui);
        GameObject pinsObject = Node("Pins", mapUI);
        DisplayLakes displayLakes = Add<DisplayLakes>(pinsObject);
        manager.lakeDisplayer = displayLakes;
        // The pin pop-up starts hidden, with an anchor and a disabled scale tween that has no
        // receiver.
        GameObject pinPopUp = Node("PinPopUp", mapUI, false);
        Add<LakePinAnchor>(pinPopUp);
        Pop(pinPopUp);
        GameObject pinButtonObject = Button("PinButton", pinPopUp);
        LakePinButton pinButton = Add<LakePinButton>(pinButtonObject);
        pinButton.lakeMenuObject = lakeMenuObject;
        pinButton.purchaseMenuObject = single;
        pinButton.lakeDisplayer = displayLakes;
        // UILakeSprite is given the button's background sprite, its "Name" label and an x offset
        // of 40.
        UILakeSprite lakeSprite = Add<UILakeSprite>(pinButtonObject);
        lakeSprite.slicedTexture = Sprite("Background", pinButtonObject);
        lakeSprite.textToMatch = Label("Name", pinButtonObject);
        lakeSprite.xOffset = 40;
        // The map menu, the lake displayer and the pin template all hold this same pin button.
        mapMenu.lakePinButton = pinButton;
        displayLakes.pinButton = pinButton;
        // The pin template is a hidden clickable child of Pins and is passed to the displayer as
        // pinTemplate.
        GameObject pinTemplate = Button("PinTemplate", pinsObject, false);
        UIImageButton pinImage = Add<UIImageButton>(pinTemplate);
        pinImage.normalSprite = "LakePin";
        Add<FixSprite>(Sprite("Sprite", pinTemplate, "LakePin").gameObject);
        Label("Label", pinTemplate);
        SmallLakePinButton pin = Add<SmallLakePinButton>(pinTemplate);
        // GetComponent returns the LakePinAnchor added to the pop-up above.
        pin.lakePinAnchor = pinPopUp.GetComponent<LakePinAnchor>();
        pin.lakeSpite = lakeSprite;
        pin.lakeLabel = lakeSprite.textToMatch;
        pin.button = pinButton;
        pin.lakeDisplayer = displayLakes;
        displayLakes.pinTemplate = pin;

        GameObject denmarkButtons = Node("DenmarkButtons", mapUI);
        SimpleMenuButton mapBack = MenuButton("Back", denmarkButtons, mainMenu, MainMenu.MenuState.Main);
        // MenuButton always creates active, so the map's back button is hidden here afterwards.
        mapBack.gameObject.SetActive(false);
        GameObject searchObject = Button("SearchButton", denmarkButtons, false);
        SearchButton searchButton = Add<SearchButton>(searchObject);
        // The search button and the search script share one object. Each is later given a
        // reference to the other's parts.
        SearchScript searchScript = Add<SearchScript>(searchObject);
        manager.searchButton = searchButton;
        GameObject toggleBar = Node("ToggleBar", denmarkButtons, false);
        Add<UIDraggablePanel>(toggleBar);
        // The toggle button sits under ToggleBar/Track, and its sprite is
        // "MapToggleButton_default".
        GameObject toggleObject = Button("ToggleButton", Node("Track", toggleBar));
        ToggleButton toggle = Add<ToggleButton>(toggleObject);
        Sprite("Sprite", toggleObject, "MapToggleButton_default");
        GameObject toggleBackground = Button("Background", toggleBar);
        Sprite("Sprite", toggleBackground, "MapToggleBackground");
        Add<ToggleButtonBackground>(toggleBackground).toggleButton = toggle;
        slidingCamera.toggleButton = toggle;
        // The Fade calls here are what add the alpha tweens to these three objects, so the array
        // holds those new tweens.
        manager.DenmarkButtons = new[] { Fade(mapBack.gameObject), Fade(searchObject), Fade(toggleBar) };
        // This has to run after the line above, because GetComponent returns null before the fade
        // exists. It is the same tween as DenmarkButtons[2], and the search script gets it too.
        manager.LakeToogle = new[] { toggleBar.GetComponent<TweenAlpha>() };

        GameObject lakeButtons = Node("LakeButtons", mapUI);
        SimpleMenuButton lakeBack = MenuButton("Back", lakeButtons, mainMenu, MainMenu.MenuState.LakeMenu);
        // The lake back button is hidden the same way and handed to the open-lake button.
        lakeBack.gameObject.SetActive(false);
        openLakeButton.lakeBackButton = lakeBack;
        GameObject closeInfo = Button("ShowToggle", lakeButtons, false);
        Add<CloseLakeInfo>(closeInfo);
        manager.LakeButtons = new[] { Fade(lakeBack.gameObject), Fade(closeInfo) };

        GameObject searchBox = Node("SearchBox", mapUI, false);
        Sprite("Background", searchBox);
        UIInput searchInput = TextField("SearchInput", searchBox);
        SearchButtonBar bar = Add<SearchButtonBar>(searchBox);
        bar.heigt = 80;
        bar.inputLabel = searchInput;
        Add<CloseSearchPanel>(Button("Close", searchBox));
        searchButton.searchTextLabel = searchInput.label;
        // The scale tween on the search box reports back to the search button's object, calling a
        // method named "AnimationFinished".
        searchButton.searchInputTween = Pop(searchBox, searchObject, "AnimationFinished");
        searchButton.searchScript = searchScript;
        searchButton.lakeDisplayer = displayLakes;
        // Only the transform of the hidden search background is kept.
        searchButton.BackgroundSprite = Node("SearchBackground", mapUI, false).transform;
        GameObject results = Node("Results", mapUI, false);
        Add<UIDraggablePanel>(results);
        Add<PlaceResultsPanel>(results);
        GameObject resultGrid = Node("Grid", results);
        GameObject resultRow = Button("ResultRow", resultGrid);
        Label("Label", resultRow);
        Add<LakeButton>(resultRow).lakeDisplayer = displayLakes;
        searchScript.slideCamera = slidingCamera;
        searchScript.SearchInputBox = searchBox;
        searchScript.searchInput = searchInput;
        searchScript.searchGrid = Add<UIGrid>(resultGrid);
        searchScript.searchGrid.sorted = true;
        searchScript.searchResultsPanel = results.transform;
        // The info box sprite is created active and then hidden, keeping only its transform.
        searchScript.searchInfoBoxSprite = Sprite("SearchInfoBox", mapUI).transform;
        searchScript.searchInfoBoxSprite.gameObject.SetActive(false);
        // The result row under the grid is passed as the template transform for search results.
        searchScript.lakeSearchTransform = resultRow.transform;
        searchScript.mapToggle = toggleBar.transform;
        searchScript.toggleButtonAnimation = toggleBar.GetComponent<TweenAlpha>();
        // This is a second TweenAlpha, on the toggle background. It is separate from the toggle
        // bar's own fade.
        searchScript.toggleBackgroundAnimation = Fade(toggleBackground);
        searchScript.lakeDisplayer = displayLakes;
        GameObject searchFail = Node("SearchFailPopUp", mapUI, false);
        searchButton.searchFailedPopUpTween = Pop(searchFail);
        searchButton.failPopUpHeader = Label("Header", searchFail);
        searchButton.failPopUpInfo = Label("Info", searchFail);
        GameObject retrySearch = Button("RetryButton", searchFail);
        Add<RetryLakeSearchConnectButton>(retrySearch);
        searchButton.failPopUpButton = Label("Label", retrySearch);

        GameObject loadPanel = Node("LoadPanel", mapUI, false);
        Add<OpeningLakeLabel>(Label("OpeningLabel", loadPanel).gameObject);
        manager.loadPanel = loadPanel;
        // The progress bar starts hidden and is handed to the manager.
        manager.progressBar = Add<UISlider>(Node("ProgressBar", mapUI, false));
        GameObject lakeFail = Node("LakeFailPopUp", mapUI, false);
        manager.failPopUpTween = Pop(lakeFail);
        manager.failPopUpHeader = Label("Header", lakeFail);
        manager.failPopUpInfo = Label("Info", lakeFail);
        GameObject retryLake = Button("RetryButton", lakeFail);
        // The lake retry button and its label go to the manager, like the search fail pop-up's
        // parts go to the search button.
        manager.retryButton = Add<RetryLakeLoadButton>(retryLake);
        manager.failPopUpButton = Label("Label", retryLake);

        // Every Menu call, including Map's extra entry, has happened by this point. A menu added
        // later would not reach mainMenu.
        mainMenu.menus = menus.ToArray();

        // The app's pop-up.
        GameObject popUp = Node("PopUp", ui);
        PopUpBuilder popUpBuilder = Add<PopUpBuilder>(popUp);
        // The pop-up's fade reports back to the pop-up object itself, calling "AnimComplete".
        Fade(popUp, popUp, "AnimComplete");
        // The contents start hidden while the pop-up object itself is active.
        GameObject popUpContents = Node("Content", popUp, false);
        popUpBuilder.AllObjects = popUpContents;
        popUpBuilder.titleLabel = Label("Title", popUpContents);
        popUpBuilder.infoLabel = Label("Info", popUpContents);
        Add<PopUpButton>(Button("OkButton", popUpContents));

        // The seven roots are activated in creation order: AppLocalization, LakeManager,
        // PreviewManager, World, GetLocation, Main Camera and UI Root. Children created with their
        // flag off stay hidden.
        foreach (GameObject root in roots)
            root.SetActive(true);
    }
}
