/*
 * End-to-end tests that start the app as a separate session, send it a script and read back the
 * text of its screen. Scripts are commands separated by semicolons: click, type and submit by
 * path, wait seconds, drag, pinch, tap, back and show. Each show prints the visible hierarchy
 * under a camera line, so tests split the output on "camera:" and index the shows from 1. A
 * session can take a server port and an existing data path, so a later session can reuse what an
 * earlier one cached, saved or bought, with the server up, failing or absent.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The app's user flows, each driven through the example's scene as a user would.</summary>
public class UserFlowTests
{
    /// <summary>
    /// Redeems a club code and returns to the main menu, starting the free period that opens every
    /// lake. The waits let each menu finish appearing before the next click.
    /// </summary>
    const string Code = "click LakePurchaseButton;wait 0.3;click CodeButton;type CodeInput fisk;click UseButton;wait 0.2;click CodeResult/OkButton;click BuyMenu/Back;wait 0.3;";
    const string Map = "click MapDisplayButton;wait 0.3;";

    /// <summary>
    /// Opens a lake's menu from the bought-lakes list. The lake must be owned, so scripts run Code
    /// before this.
    /// </summary>
    static string OpenLake(string lake)
    {
        return "click PurchasedLakesButton;wait 0.4;click " + lake + "/OpenButton;wait 0.3;";
    }

    [Fact]
    public void StartUpFetchesAndCachesEverythingThenFillsTheMenu()
    {
        using (AppSession app = new AppSession())
        {
            // LastShow keeps only the text of the final show.
            string shown = AppSession.LastShow(app.Started().Send("show").Finish());
            Assert.Contains("Main/MapDisplayButton/Label: Map of Denmark", shown);
            Assert.DoesNotContain("LoadingLabel", shown);
            // The saved prefs must include at least these four keys, one for each download that
            // start-up caches.
            Assert.Subset(app.PrefKeys().ToHashSet(), new[] { "shortlakes", "longlakesall", "lake-packages", "localization" }.ToHashSet());
        }
    }

    [Fact]
    public void StartUpWithTheServerDownUsesTheCacheOrKeepsLoading()
    {
        int down = AppSession.FreePort();
        // With no server listening and no cache, start-up never gets past the loading label.
        string fresh = AppSession.LastShow(new AppSession(down).Send("wait 1.5;show").Finish());
        Assert.Contains("LoadingLabel: Loading...", fresh);

        using (AppSession good = new AppSession())
        {
            good.Started().Send(Code).Finish();
            // A server that fails only the full lake list still lets an owned lake's menu open
            // from what the first session cached.
            string partly = AppSession.LastShow(new AppSession(AppSession.StartServerFailing("/getLakesAll/"), good.DataPath).Started().Send(OpenLake("Furesø") + "show").Finish());
            Assert.Contains("LakeMenu/TitleLabel: Furesø", partly);

            // With no server at all, the map pins come from the cache alone and loading finishes.
            string cached = AppSession.LastShow(new AppSession(down, good.DataPath).Started().Send(Map + "show").Finish());
            Assert.Contains("Pins/Hald Sø", cached);
            Assert.DoesNotContain("LoadingLabel", cached);
        }
    }

    [Fact]
    public void LanguageSettingPicksTheTranslationAndTheCurrency()
    {
        // The language setting picks both the labels and the currency of the package price.
        string danish = AppSession.Run("click LakePurchaseButton;wait 0.3;click PackagesTab;wait 0.4;show", "UNITY_LANGUAGE=Danish");
        Assert.Contains("Tabs/PackagesTab/Label: Pakker", danish);
        Assert.Contains("Nordsjælland/Price: Pris: 49 kr.", danish);

        string french = AppSession.Run("click LakePurchaseButton;wait 0.3;click PackagesTab;wait 0.4;show", "UNITY_LANGUAGE=French");
        Assert.Contains("Tabs/PackagesTab/Label: Packages", french);
        Assert.Contains("Nordsjælland/Price: Price: 5.99 €", french);
    }

    [Fact]
    public void MissingTranslationKeySaysSo()
    {
        string data = AppSession.CopyOfData();
        string english = Path.Combine(data, "translations", "en.txt");
        // Removes the menu-News line from the English translation in a copy of the server data, so
        // the button shows the Missing: text.
        File.WriteAllLines(english, File.ReadAllLines(english).Where(line => !line.StartsWith("menu-News ")));
        using (AppSession app = new AppSession(AppSession.StartServer(data)))
            Assert.Contains("NewsButton/Label: Missing: menu-News", AppSession.LastShow(app.Started().Send("show").Finish()));
    }

    [Fact]
    public void MenuButtonsReachEveryMenuAndBackButtonsLeadBack()
    {
        string output = AppSession.Run("click ContactButton;wait 0.3;show;click Contact/Back;wait 0.3;click NewsButton;wait 0.3;show;"
            + "click News/Back;wait 0.3;click LakeSynkronizeMenuButton;wait 0.3;click Sync/Back;wait 0.3;show;back;show");
        string[] shows = output.Split("camera:");
        Assert.Equal(4, shows.Length);
        Assert.Contains("Contact/Title: Support", shows[1]);
        Assert.Contains("News/Title: News", shows[2]);
        Assert.Contains("Main/NewsButton/Label: News", shows[3]);
        // After Sync's back button and a further back, the main menu remains and the Sync menu is
        // gone.
        Assert.DoesNotContain("Sync/Title", shows[3]);
    }

    [Fact]
    public void DenmarkMapShowsPinsWhosePopUpOpensTheLakeAndTogglesItsArt()
    {
        string output = AppSession.Run(Map + "show;click Pins/Furesø;wait 0.3;show;click ToggleButton;wait 0.3;show;click PinButton;wait 0.4;show");
        string[] shows = output.Split("camera:");
        // The fourth part of each pin line's path is the lake name, so this checks both which pins
        // are shown and their order.
        Assert.Equal(new[] { "Hald Sø", "Furesø", "Arresø", "Arreskov Sø", "Fårup Sø" }, shows[1].Split('\n').Where(l => l.Contains("/Pins/")).Select(l => l.Split('/')[3]));
        Assert.Contains("World/Denmark/Plane0: [Jylland-Fyn1]", shows[1]);
        Assert.Contains("PinPopUp/PinButton/Name: Furesø", shows[2]);
        // After the toggle, the map planes switch to the _screen art and a plain water texture.
        Assert.Contains("World/Denmark/Plane0: [Jylland-Fyn1_screen]", shows[3]);
        Assert.Contains("World/Denmark/Plane12: [Water-plain]", shows[3]);
        // The pin pop-up's button opens that lake's details.
        Assert.Contains("LakeDetails/TitleLabel: Furesø", shows[4]);
    }

    [Fact]
    public void MapSearchListsPrefixMatchesFirstAndShowsOnlyTheirPins()
    {
        string output = AppSession.Run(Map + "click SearchButton;wait 0.4;type SearchInput f;wait 0.3;show;click Results/Grid/Arresø;wait 0.3;show;click SearchBox/Close;wait 0.4;show");
        string[] shows = output.Split("camera:");
        // Lakes whose name starts with the query come first with a 1_ prefix. A lake matched only
        // through its city follows, without the prefix.
        Assert.Equal(new[] { "1_Furesø", "1_Fårup Sø", "Arresø" }, shows[1].Split('\n').Where(l => l.Contains("Results/Grid/")).Select(l => l.Split('/')[4]));
        Assert.Contains("Results/Grid/Arresø/Label: Arresø, 3300, Frederiksværk", shows[1]);
        // While results are listed, only the matching lakes keep their pins.
        Assert.DoesNotContain("Pins/Hald Sø", shows[1]);
        Assert.Contains("PinPopUp/PinButton/Name: Arresø", shows[2]);
        // Closing the box removes it from the screen.
        Assert.DoesNotContain("SearchBox", shows[3]);
    }

    [Fact]
    public void MapSearchWithNoMatchSaysSo()
    {
        string shown = AppSession.LastShow(AppSession.Run(Map + "click SearchButton;wait 0.4;type SearchInput xyz;wait 0.3;show"));
        Assert.Contains("Results/Grid/none/Label: No lakes found", shown);
        Assert.DoesNotContain("/Pins/", shown);
    }

    [Fact]
    public void MapSearchSubmittedFromTheKeyboardKeepsItsTextAndASecondTapOnTheButtonClosesIt()
    {
        // submit enters the text as the keyboard's done key would. The list stays filtered by fa,
        // which matches one lake.
        string output = AppSession.Run(Map + "click SearchButton;wait 0.4;submit SearchInput fa;wait 0.3;show;click SearchButton;wait 0.4;show");
        string[] shows = output.Split("camera:");
        Assert.Equal(new[] { "Furesø" }, shows[1].Split('\n').Where(l => l.Contains("Results/Grid/")).Select(l => l.Split('/')[4]));
        // A second tap on the search button closes the box.
        Assert.DoesNotContain("SearchBox", shows[2]);
    }

    [Fact]
    public void MapSearchWithoutTheLakeListRetriesStartUp()
    {
        string data = AppSession.CopyOfData();
        // Renaming the lake list file makes the server lack it until it is moved back.
        File.Move(Path.Combine(data, "lakes.json"), Path.Combine(data, "lakes.off"));
        using (AppSession app = new AppSession(AppSession.StartServer(data)))
        {
            // ShowUntil waits until the Denmark map buttons appear. The search then fails with a
            // no-connection pop-up.
            app.ShowUntil(shown => shown.Contains("DenmarkButtons/Back")).Send("click SearchButton;wait 0.5;show").Expect("SearchFailPopUp/Header: No connection");
            File.Move(Path.Combine(data, "lakes.off"), Path.Combine(data, "lakes.json"));
            // Retry runs start-up again, and it succeeds now that the file is back.
            app.Send("click SearchFailPopUp/RetryButton").Started();
            Assert.Contains("Main/MapDisplayButton/Label: Map of Denmark", AppSession.LastShow(app.Output));
        }
    }

    [Fact]
    public void BuyingMenuTabsListSearchAndRefuseUnpaidPurchases()
    {
        // With no store purchase, buying the subscription fails with a pop-up, which is dismissed
        // before the tabs are used.
        string output = AppSession.Run("click LakePurchaseButton;wait 0.4;show;click Year;click Subscription/BuyButton;wait 0.3;show;click PopUp/Content/OkButton;"
            + "click LakesTab;wait 0.4;type Lakes/SearchInput 88;wait 0.3;show;click PackagesTab;wait 0.4;type Packages/SearchInput farum;wait 0.3;show");
        string[] shows = output.Split("camera:");
        Assert.Contains("Subscription/InfoTitle: Get all lakes", shows[1]);
        Assert.Contains("Subscription/Year/Label: 1 year", shows[1]);
        // Only the subscription options the data offers are listed, and MonthX3 is not one of
        // them.
        Assert.DoesNotContain("MonthX3", shows[1]);
        Assert.Contains("PopUp/Content/Title: Purchase failed", shows[2]);
        Assert.Contains("Lakes/Panel/Grid/Hald Sø/Header: Hald Sø, Viborg", shows[3]);
        // The post-number prefix 88 matches exactly one lake.
        Assert.Single(shows[3].Split('\n'), l => l.Contains("/Header:"));
        Assert.Contains("Packages/Panel/Grid/Nordsjælland/Content: Contains: Furesø, Arresø", shows[4]);
        // farum matches a city in one package only, so the other package drops out.
        Assert.DoesNotContain("Jylland og Fyn", shows[4]);
    }

    [Fact]
    public void BuyingMenuSearchWithNoMatchSaysSo()
    {
        string output = AppSession.Run("click LakePurchaseButton;wait 0.4;click LakesTab;wait 0.4;type Lakes/SearchInput xyz;wait 0.3;show;"
            + "click PackagesTab;wait 0.4;type Packages/SearchInput xyz;wait 0.3;show");
        string[] shows = output.Split("camera:");
        Assert.Contains("Lakes/Panel/Grid/none/Header: No lakes found", shows[1]);
        Assert.Contains("Packages/Panel/Grid/none/Header: No packages found", shows[2]);
    }

    [Fact]
    public void BuyingMenuListsRebuiltAfterANoMatchKeepTheirInfoButtonsAndASubmittedSearchKeepsItsText()
    {
        // Rebuilding the lists after a no-match must restore the info buttons on each row, which
        // the later details clicks rely on.
        string output = AppSession.Run("click LakePurchaseButton;wait 0.4;click LakesTab;wait 0.4;type Lakes/SearchInput xyz;wait 0.3;click PackagesTab;wait 0.4;"
            + "type Packages/SearchInput xyz;wait 0.3;click LakesTab;wait 0.4;click Furesø/InfoButton;wait 0.4;show;click LakeDetails/Back;wait 0.4;"
            + "click PackagesTab;wait 0.4;click Jylland og Fyn/InfoButton;wait 0.3;show;click PackageDetails/Back;wait 0.4;submit Packages/SearchInput fa;wait 0.3;show");
        string[] shows = output.Split("camera:");
        Assert.Contains("LakeDetails/TitleLabel: Furesø", shows[1]);
        Assert.Contains("PackageDetails/TitleLabel: Jylland og Fyn", shows[2]);
        Assert.Contains("Packages/Panel/Grid/Nordsjælland/Header: Nordsjælland", shows[3]);
        Assert.DoesNotContain("Jylland og Fyn", shows[3]);
    }

    [Fact]
    public void LakeAndPackageDetailsShowTheirContentsAndFetchThePreviewOnce()
    {
        using (AppSession app = new AppSession())
        {
            string output = app.Started().Send("click LakePurchaseButton;wait 0.4;click LakesTab;wait 0.4;click Furesø/InfoButton;wait 0.5;show;"
                + "click LakeDetails/Back;wait 0.3;click PackagesTab;wait 0.4;click Nordsjælland/InfoButton;wait 0.3;click BuyButton;wait 0.3;show").Finish();
            string[] shows = output.Split("camera:");
            // The preview is downloaded on the first open of the details.
            Assert.Contains("LakeDetails/Preview: [2.png]", shows[1]);
            Assert.Contains("LakeDetails/PlacesLabel: Farum, Birkerød", shows[1]);
            Assert.Contains("LakeDetails/SizeLabel: 941ha", shows[1]);
            Assert.Contains("LakeDetails/PostNumbersLabel: 3520, 3460", shows[1]);
            Assert.Contains("PackageDetails/ContentsLabel: ● Furesø, Farum\\n● Arresø, Frederiksværk\\n", shows[2]);
            Assert.Contains("PackageDetails/PriceLabel: Price: 5.99€", shows[2]);
            Assert.Contains("PackageDetails/SavedLabel: You save: 2.08€", shows[2]);
            Assert.Contains("PopUp/Content/Title: Purchase failed", shows[2]);
            // The preview is saved under a folder named after the lake's id.
            Assert.True(File.Exists(Path.Combine(app.DataPath, "2", "2.png")));

            // A second session with no server still shows the preview, read from that saved file.
            string again = AppSession.LastShow(new AppSession(AppSession.FreePort(), app.DataPath).Started().Send("click LakePurchaseButton;wait 0.4;click LakesTab;wait 0.4;click Furesø/InfoButton;wait 0.5;show").Finish());
            Assert.Contains("LakeDetails/Preview: [2.png]", again);
        }
    }

    [Fact]
    public void ClubCodeStartsTheFreePeriodAndTheLinkOpensTheClubsPage()
    {
        // LinkButton opens the club page through OpenURL, which the session writes to its output.
        string output = AppSession.Run("click LakePurchaseButton;wait 0.3;click CodeButton;click LinkButton;type CodeInput fisk;click UseButton;wait 0.2;show;click CodeResult/OkButton;show");
        string[] shows = output.Split("camera:");
        Assert.Contains("CodeResult/Text: The code gives you a free period.", shows[1]);
        // Days left shows the full length of the free period just started.
        Assert.Contains("Subscription/InfoBottom: Days left: 30 days", shows[1]);
        Assert.DoesNotContain("CodeResult", shows[2]);
        Assert.Contains("OpenURL http://angling-clubs.example/alle-foreninger", output);
    }

    [Fact]
    public void WrongClubCodeSaysSo()
    {
        string shown = AppSession.LastShow(AppSession.Run("click LakePurchaseButton;wait 0.3;click CodeButton;type CodeInput torsk;click UseButton;wait 0.2;show"));
        Assert.Contains("CodeResult/Text: The code is not valid.", shown);
        // A wrong code leaves the subscription offer unchanged.
        Assert.Contains("Subscription/InfoTitle: Get all lakes", shown);
    }

    [Fact]
    public void RestorePurchasesReportsWhatTheStoreFound()
    {
        // The test store holds no purchases, so the restore reports that it found none.
        string shown = AppSession.LastShow(AppSession.Run("click LakeSynkronizeMenuButton;wait 0.3;click SyncButton;wait 0.3;show"));
        Assert.Contains("Sync/Info: Get back the lakes and subscription you bought.", shown);
        Assert.Contains("PopUp/Content/Title: Restore purchases", shown);
        Assert.Contains("PopUp/Content/Info: No purchases were found.", shown);
    }

    [Fact]
    public void BoughtLakesListOwnedLakesSearchAllAndOpenTheLakeMenu()
    {
        // Before Code the list is empty. After it, the searches filter owned lakes by name and by
        // post-number prefix.
        string output = AppSession.Run("click PurchasedLakesButton;wait 0.4;show;type MyLakes/SearchInput fur;wait 0.3;show;click MyLakes/Back;wait 0.3;" + Code + OpenLake("Arresø") + "show;"
            + "click LakeMenu/Back;wait 0.3;type MyLakes/SearchInput 35;wait 0.3;show");
        string[] shows = output.Split("camera:");
        Assert.Contains("Grid/none/TitleLabel: You have no lakes yet", shows[1]);
        Assert.Contains("Grid/none/TitleLabel: No lakes found", shows[2]);
        Assert.DoesNotContain("Furesø", shows[2]);
        Assert.Contains("LakeMenu/TitleLabel: Arresø", shows[3]);
        Assert.Contains("Grid/Furesø/TitleLabel: Furesø, Farum", shows[4]);
        // 35 is a prefix of only one owned lake's post numbers, so Hald Sø drops out.
        Assert.DoesNotContain("Hald Sø", shows[4]);
    }

    [Fact]
    public void FavouriteCheckboxIsKeptAndListedAcrossRestarts()
    {
        using (AppSession app = new AppSession())
        {
            // Ticking the checkbox must be saved, because the next session reads the favourites
            // list from the same data path.
            string none = AppSession.LastShow(app.Started().Send("click FavoritesLakesButton;wait 0.4;show;click Favorites/Back;wait 0.3;" + Code + OpenLake("Hald Sø")
                + "click LakeMenu/InfoButton;wait 0.3;click FavoriteCheckbox;wait 0.2").Finish());
            Assert.Contains("FavoriteRow/TitleLabel: No favourites yet", none);

            string listed = new AppSession(null, app.DataPath).Started().Send("click FavoritesLakesButton;wait 0.4;show;click FavoriteRow/OpenButton;wait 0.3;show").Finish();
            string[] shows = listed.Split("camera:");
            Assert.Contains("FavoriteRow/TitleLabel: Hald Sø, 8800, Viborg", shows[1]);
            Assert.Contains("LakeMenu/TitleLabel: Hald Sø", shows[2]);
        }
    }

    [Fact]
    public void LakeInfoShowsTheLakesDetails()
    {
        string shown = AppSession.LastShow(AppSession.Run(Code + OpenLake("Hald Sø") + "click LakeMenu/InfoButton;wait 0.3;show"));
        Assert.Contains("LakeInfo/TitleLabel: Hald Sø", shown);
        Assert.Contains("LakeInfo/PlacesLabel: Viborg", shown);
        Assert.Contains("LakeInfo/FishLabel: Pike, perch, trout, and eel", shown);
        Assert.Contains("LakeInfo/CreeksInLabel: Mostrup Bæk, Inderø Bæk", shown);
        Assert.Contains("LakeInfo/CreeksOutLabel: Non Mølle Å", shown);
        Assert.Contains("LakeInfo/SizeLabel: 342ha", shown);
        Assert.Contains("LakeInfo/DepthLabel: 31 m", shown);
    }

    [Fact]
    public void LakeMapDownloadsSavesShowsTogglesAndCloses()
    {
        using (AppSession app = new AppSession())
        {
            // Opening a lake downloads its images, saves it and places its height markers. The
            // toggle switches the planes from air photos to screen images.
            string output = app.Started().Send(Code + OpenLake("Furesø") + "click OpenLakeButton;wait 3;show;click ToggleButton;wait 1.5;show;click LakeButtons/Back;wait 0.3;show;"
                + "click LakeMenu/Back;wait 0.3;click Hald Sø/OpenButton;wait 0.3;click OpenLakeButton;wait 3;show").Finish();
            string[] shows = output.Split("camera:");
            Assert.Contains("World/LakeSquare/Plane3: [air3.jpg]", shows[1]);
            Assert.Contains("UI Root/HeightMarker/Label: 38 m", shows[1]);
            Assert.Contains("UI Root/HeightMarker(Clone)/Label: 20 m", shows[1]);
            Assert.Contains("World/LakeSquare/Plane0: [scr0.jpg]", shows[2]);
            Assert.Contains("LakeMenu/TitleLabel: Furesø", shows[3]);
            // Leaving the lake map removes its height markers.
            Assert.DoesNotContain("HeightMarker", shows[3]);
            Assert.Contains("UI Root/HeightMarker/Label: 12 m", shows[4]);
            // Opening a lake writes savedlakes.dat to the data path.
            Assert.True(File.Exists(Path.Combine(app.DataPath, "savedlakes.dat")));
            // Lake 2's images end up as eight png files in a folder named after its id.
            Assert.Equal(8, Directory.GetFiles(Path.Combine(app.DataPath, "2"), "*.png").Length);

            // With no server, the lake saved earlier opens from its files.
            string offline = AppSession.LastShow(new AppSession(AppSession.FreePort(), app.DataPath).Started().Send(OpenLake("Furesø") + "click OpenLakeButton;wait 3;show").Finish());
            Assert.Contains("World/LakeSquare/Plane0: [air0.jpg]", offline);
        }
    }

    [Fact]
    public void LakeNeverSavedWithTheServerDownFailsUntilTheRetryFindsIt()
    {
        // A port with nothing listening yet, so the app session points at a server that is down
        // until one is started on it.
        int port = AppSession.FreePort();
        using (AppSession good = new AppSession())
        {
            good.Started().Send(Code).Finish();
            using (AppSession app = new AppSession(port, good.DataPath))
            {
                app.Started().Send(OpenLake("Hald Sø") + "click OpenLakeButton;wait 0.5;show").Expect("LakeFailPopUp/Header: Lake not loaded");
                // Starting the server on that same port is what lets the retry succeed.
                AppSession.StartServer(MapServer.DefaultDataFolder(), port);
                string shown = AppSession.LastShow(app.Send("click LakeFailPopUp/RetryButton;wait 3;show").Finish());
                Assert.Contains("World/LakeWide/Plane1: [air1.jpg]", shown);
            }
        }
    }

    [Fact]
    public void SavedLakeWhoseNewAirPhotoFailsToDownloadOpensFromItsFiles()
    {
        string data = AppSession.CopyOfData();
        string lakes = Path.Combine(data, "lakes.json");
        using (AppSession app = new AppSession(AppSession.StartServer(data)))
        {
            app.Started().Send(Code + OpenLake("Furesø") + "click OpenLakeButton;wait 3;click LakeButtons/Back;wait 0.3").ShowUntil(shown => shown.Contains("LakeMenu/TitleLabel"));
            // The lake list now names an air photo the server doesn't have, so that download
            // fails. The saved lake must still open from disk, without a load panel left on
            // screen.
            File.WriteAllText(lakes, File.ReadAllText(lakes).Replace("lakes/2/air0.png", "lakes/2/air0-new.png"));
            string shown = AppSession.LastShow(app.Send("click OpenLakeButton;wait 3;show").Finish());
            Assert.Contains("World/LakeSquare/Plane1: [air1.jpg]", shown);
            Assert.Contains("LakeButtons/Back", shown);
            Assert.DoesNotContain("LoadPanel", shown);
        }
    }

    [Fact]
    public void CameraPansWithinBoundsZoomsAndFliesToATap()
    {
        // Drags 300 px from the screen centre, pinches by 500 and then taps, waiting for the
        // camera to fly to the tap.
        string output = AppSession.Run(Map + "drag 320 568 300 0;wait 0.3;show;pinch 320 568 500;show;tap 320 568;wait 4;show");
        string[] cameras = output.Split('\n').Where(l => l.StartsWith("camera:")).ToArray();
        // After the drag the camera stays at x = -0.20, held by the pan bounds. The pinch lowers
        // the height below 1.40, and the flight brings it to about 0.25 to 0.26.
        Assert.Equal("camera: (-0.20, 1.40, 0.00)", cameras[0]);
        Assert.Matches(@"camera: \(-0\.\d\d, 1\.[0-3]\d, ", cameras[1]);
        Assert.Matches(@"camera: \(-0\.\d\d, 0\.2[56], ", cameras[2]);
    }

    [Fact]
    public void GpsPositionIsMarkedOnTheDenmarkMapAndOnTheLakeMap()
    {
        // UNITY_LOCATION supplies a GPS fix. The main menu shows no marker, while the Denmark map
        // and the lake map both do.
        string output = AppSession.Run("show;" + Map + "show;click DenmarkButtons/Back;wait 0.3;" + Code + OpenLake("Hald Sø") + "click OpenLakeButton;wait 3;show", "UNITY_LOCATION=56.385,9.36");
        string[] shows = output.Split("camera:");
        Assert.DoesNotContain("PositionMarker", shows[1]);
        Assert.Contains("World/PositionMarker/Label", shows[2]);
        Assert.Contains("World/PositionMarker/Label", shows[3]);
        // Without a location setting, the Denmark map shows no marker.
        Assert.DoesNotContain("PositionMarker", AppSession.Run(Map + "show"));
    }

    [Fact]
    public void NewsListNewestFirstWithAPreviewAndOpensThePiece()
    {
        using (AppSession app = new AppSession())
        {
            string output = app.Started().Send("click NewsButton;wait 0.5;show;click 2026-03-14/ReadButton;wait 0.3;show").Finish();
            string[] shows = output.Split("camera:");
            // The sixth path part of each time line is the news row's name. The rows must run
            // newest first.
            Assert.Equal(new[] { "2026-04-28", "2026-03-14", "2026-01-05" }, shows[1].Split('\n').Where(l => l.EndsWith("/TimeLabel") || l.Contains("/TimeLabel:")).Select(l => l.Split('/')[5]));
            // The list shows a preview cut short and ended with "...". The opened piece shows the
            // full text, with the date written day first.
            Assert.Contains("2026-03-14/ContentsLabel: Arresø and Arreskov Sø now have depth maps, with creeks in a...", shows[1]);
            Assert.Contains("NewsPiece/ContentsLabel: Arresø and Arreskov Sø now have depth maps, with creeks in and out and the fish you can catch there.", shows[2]);
            Assert.Contains("NewsPiece/TimeLabel: 14-03-2026", shows[2]);

            string cached = new AppSession(AppSession.FreePort(), app.DataPath).Started().Send("click NewsButton;wait 0.5;show").Finish();
            // A later session with no server lists the news from its cache.
            Assert.Contains("2026-01-05/TitleLabel: Ice on the lakes", cached);
        }
    }

    [Fact]
    public void ContactShowsTheSupportPage()
    {
        string shown = AppSession.LastShow(AppSession.Run("click ContactButton;wait 0.3;show"));
        Assert.Contains("Contact/Title: Support", shown);
        Assert.Contains("Contact/Panel/Text: Questions about the app? Write to support@lakemap.example", shown);
    }

    [Fact]
    public void PopUpsShowOneAtATimeAndQueueTheRest()
    {
        // The failed purchase and the restore report queue up as two pop-ups. Each OK brings up
        // the next, and the last leaves none.
        string output = AppSession.Run("click LakePurchaseButton;wait 0.3;click Subscription/BuyButton;wait 0.1;"
            + "click BuyMenu/Back;wait 0.3;click LakeSynkronizeMenuButton;wait 0.3;click SyncButton;wait 0.3;show;click OkButton;wait 0.1;show;click OkButton;wait 0.4;show");
        string[] shows = output.Split("camera:");
        Assert.Contains("PopUp/Content/Title: Purchase failed", shows[1]);
        Assert.Contains("PopUp/Content/Info: No purchases were found.", shows[2]);
        Assert.DoesNotContain("PopUp", shows[3]);
    }
}
