/*
 * Unit tests for the purchase, lake keyword, translation, pop-up queue, screen-fit and map-toggle
 * rules, each run against the in-memory scene that TestScene builds. Every test calls
 * TestScene.Fresh first, which clears the engine and the recorded store purchases so that no state
 * carries over from another test. Purchase tests record a store purchase with
 * AppStore.RecordPurchaseForTest and then call RequestCompletedTransactions, so the restore finds
 * that record. Screen tests set an environment variable and rebuild the scene, and they reset both
 * in a finally block.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PurchaseRuleTests
{
    [Fact]
    public void ClubCodeStartsAFreePeriodThatOpensEveryLake()
    {
        TestScene.Fresh();
        // A bare lake record that is never added to the manager and has no purchase of its own, so
        // only the free period can open it.
        ShortLakeResponse lake = new ShortLakeResponse { id = 7 };
        Assert.False(lake.UserHasLake());

        TestScene.Purchase.GetFreePeriodFromCode();

        Assert.True(TestScene.Purchase.isOnFreePeriod);
        // The period starts at its full length, taken from LakePurchase.FreePeriodDays.
        Assert.Equal(LakePurchase.FreePeriodDays, TestScene.Purchase.daysLeftOnPeriod);
        Assert.True(TestScene.Purchase.hasPeriodPurchase);
        Assert.True(lake.UserHasLake());
        // With false the check ignores the period, so the lake itself still counts as unbought and
        // only the period opens it.
        Assert.False(lake.UserHasLake(false));
    }

    [Fact]
    public void RefusedPackagePurchaseLeavesItsLakesUnboughtAndSaysSo()
    {
        // The translation defines purchase_failed_header, so the pop-up title is expected as real
        // text rather than a Missing: message.
        TestScene.Fresh("purchase_failed_header | Purchase failed ;\r\n");
        Lake lake = TestScene.AddLake(1, "Hald Sø", "Viborg", "8800");
        LakePackageResponse package = new LakePackageResponse { id = 1, lakes = new[] { new LakeIdReponse { id = 1 } } };
        TestScene.Manager.AvailablePackages.Add(package);

        // The store holds no record of this package, and the test expects the purchase to be
        // refused.
        TestScene.Purchase.PurchasePackage(package);

        Assert.False(lake.UserHasLake);
        // The refused purchase must add nothing to the manager's bought list.
        Assert.Empty(TestScene.Manager.BoughtLakes);
        Assert.True(TestScene.PopUp.gameObject.activeSelf);
        Assert.Equal("Purchase failed", TestScene.PopUp.titleLabel.text);
    }

    [Fact]
    public void RestoredPackageMarksEachOfItsLakesBought()
    {
        TestScene.Fresh();
        Lake first = TestScene.AddLake(1, "Hald Sø", "Viborg", "8800");
        Lake second = TestScene.AddLake(2, "Furesø", "Farum", "3520");
        // Lake 3 is not in the package, so it checks that the restore marks only the package's own
        // lakes.
        Lake outside = TestScene.AddLake(3, "Arresø", "Frederiksværk", "3300");
        LakePackageResponse package = new LakePackageResponse { id = 4, lakes = new[] { new LakeIdReponse { id = 1 }, new LakeIdReponse { id = 2 } } };
        TestScene.Manager.AvailablePackages.Add(package);
        // The product string comes from PackageToProductString, so the recorded product matches
        // the one the restore looks up for this package.
        AppStore.RecordPurchaseForTest(TestScene.Purchase.PackageToProductString(package), DateTime.UtcNow);

        TestScene.Purchase.RequestCompletedTransactions();

        Assert.True(first.UserHasLake);
        Assert.True(second.UserHasLake);
        Assert.False(outside.UserHasLake);
        // BoughtLakes follows the order of the package's lake ids: 1 then 2.
        Assert.Equal(new[] { "Hald Sø", "Furesø" }, TestScene.Manager.BoughtLakes.Select(l => l.Name));
    }

    [Fact]
    public void SubscriptionPastItsExpiryNoLongerOpensTheLakes()
    {
        TestScene.Fresh();
        // A one-month product bought two months ago is past its term.
        AppStore.RecordPurchaseForTest("lakemap.subscription.monthx1", DateTime.UtcNow.AddMonths(-2));

        TestScene.Purchase.RequestCompletedTransactions();

        Assert.True(TestScene.Purchase.hasPurchasedSubscription);
        // The restore still reports the subscription as purchased, but marks it expired and grants
        // no period.
        Assert.True(TestScene.Purchase.hasExpiredSubscription);
        Assert.False(TestScene.Purchase.hasPeriodPurchase);
        // A lake that is not owned stays closed once the subscription has expired.
        Assert.False(new ShortLakeResponse { id = 1 }.UserHasLake());
    }

    [Fact]
    public void YearSubscriptionOpensTheLakesAndIsKeptAcrossRestarts()
    {
        TestScene.Fresh();
        // A one-year product bought eleven months ago is still inside its term.
        AppStore.RecordPurchaseForTest("lakemap.subscription.year", DateTime.UtcNow.AddMonths(-11));
        TestScene.Purchase.RequestCompletedTransactions();
        // After the store is cleared, the new component can learn of the subscription only from
        // state that the first restore saved.
        AppStore.ClearForTest();

        LakePurchase restarted = new GameObject("Restarted").AddComponent<LakePurchase>();

        Assert.Equal(BuySubscription.SubscriptionType.Year, restarted.purchasedSubscriptionType);
        Assert.False(restarted.hasExpiredSubscription);
        Assert.True(restarted.hasPeriodPurchase);
    }
}

public class LakeRuleTests
{
    [Fact]
    public void KeywordsAreNameCitiesAndPostNumbersMatchedByPrefix()
    {
        TestScene.Fresh();
        // Cities and post numbers are each given as comma-separated lists.
        Lake lake = TestScene.AddLake(1, "Hald Sø", "Viborg,Dollerup", "8800,8830");

        // Keywords are the lower-cased name, then each city, then each post number, in that order.
        // One name, two cities and two numbers give five keywords.
        Assert.Equal(new[] { "hald sø", "viborg", "dollerup", "8800", "8830" }, lake.Keywords);
        // SimpleCityString keeps only the first city.
        Assert.Equal("Viborg", lake.SimpleCityString);
        // Matching ignores case and works on keyword prefixes: HALD matches the name, doll the
        // second city and 883 the second post number.
        Assert.True(lake.CheckKey("HALD"));
        Assert.True(lake.CheckKey("doll"));
        Assert.True(lake.CheckKey("883"));
        // sø appears inside the name keyword but not at its start. The name is not split into
        // words, so the prefix match rejects it.
        Assert.False(lake.CheckKey("sø"));
    }

    [Fact]
    public void FillMeUpDefaultsLayoutAndVersionAndIgnoresAnotherLakesRecord()
    {
        TestScene.Fresh();
        Lake lake = TestScene.AddLake(1, "Hald Sø", "Viborg", "8800");

        // An unknown lake_type falls back to Wide and a missing lake_version to Version1. Height
        // markers are read from a JSON array, and the depth comes from D.
        lake.FillMeUp(new LongLakeResponse { id = 1, lake_type = "XX", height_markers = "[{\"X\":1,\"Y\":0,\"Z\":2,\"D\":\"3\"}]", lake_fish = new string[0] });
        Assert.Equal(LayoutType.Wide, lake.Layout);
        Assert.Equal(LakeVersion.Version1, lake.Version);
        Assert.Equal("3", lake.HeightMarkers.Single().Depth);

        // A second fill for the same id replaces the earlier values. A record without
        // height_markers leaves the list empty instead of keeping the old marker.
        lake.FillMeUp(new LongLakeResponse { id = 1, lake_type = "SQ", lake_version = "V2", creeks_in = "Bæk" });
        Assert.Equal(LayoutType.Square, lake.Layout);
        Assert.Equal(LakeVersion.Version2, lake.Version);
        Assert.Empty(lake.HeightMarkers);

        // A record for a different id is ignored, so the layout stays Square and the creeks keep
        // the previous fill's value.
        lake.FillMeUp(new LongLakeResponse { id = 2, lake_type = "TL", creeks_in = "Å" });
        Assert.Equal(LayoutType.Square, lake.Layout);
        Assert.Equal("Bæk", lake.CreeksIn);
    }
}

public class TranslationRuleTests
{
    [Fact]
    public void TranslationIsReadKeyByKeyAndAMissingKeySaysSo()
    {
        // Each entry is key | text, ended by " ;" and CRLF. A line without the bar is not an
        // entry, and a repeated key keeps its last text.
        TestScene.Fresh("title | Lakes ;\r\nno separator here ;\r\nbuy_lake | Buy ;\r\nbuy_lake | Buy now ;\r\n");

        Assert.Equal("Lakes", AppLocalization.GetString("title"));
        Assert.Equal("Buy now", AppLocalization.GetString("buy_lake"));
        // The line without a separator was never stored, so its text is an unknown key too. An
        // unknown key returns Missing: followed by the key.
        Assert.Equal("Missing: no separator here", AppLocalization.GetString("no separator here"));
        Assert.Equal("Missing: other", AppLocalization.GetString("other"));
    }
}

public class PopUpRuleTests
{
    [Fact]
    public void ClosingAPopUpRunsItsActionThenShowsTheNextInTheQueue()
    {
        TestScene.Fresh("first | First ;\r\nsecond | Second ;\r\n");
        int closed = 0;
        // Each call adds a pop-up. The second one waits behind the first instead of replacing it.
        PopUpBuilder.get.DisplayPopUp("first", "first", () => closed += 1);
        PopUpBuilder.get.DisplayPopUp("second", "second", () => closed += 10);
        // The OK button is not parented to the pop-up. OnClick is sent to it directly and acts on
        // the pop-up being shown.
        PopUpButton ok = new GameObject("OkButton").AddComponent<PopUpButton>();

        ok.SendMessage("OnClick");
        // The first close runs only the first action (+1) and brings up the queued pop-up's title.
        Assert.Equal(1, closed);
        Assert.Equal("Second", TestScene.PopUp.titleLabel.text);

        ok.SendMessage("OnClick");
        // The second close adds 10, for 11 in all, so each action ran once and in queue order.
        Assert.Equal(11, closed);
    }
}

public class ScreenFitTests
{
    /// <summary>
    /// Finds a scene object by the end of its hierarchy path. First throws when nothing matches,
    /// which fails the test.
    /// </summary>
    internal static GameObject Find(string path)
    {
        return Engine.Hierarchy().First(go => go.Path.EndsWith(path));
    }

    [Fact]
    public void LayoutsMadeFor640WideTwoByThreeFitATallerScreen()
    {
        TestScene.Fresh();
        // 640 by 1136 is taller than the 2:3 shape (640 by 960) the layouts are made for. The
        // values asserted below are what the layouts must produce at that size.
        Environment.SetEnvironmentVariable("UNITY_SCREEN", "640x1136");
        try
        {
            // The screen size is set before the engine is cleared and the scene rebuilt, so the
            // new scene is built at that size.
            Engine.Clear();
            Scene.Build();
            // These menus start inactive. Turning them on lets their layout run during the frames
            // that follow.
            foreach (string menu in new[] { "Menus/Contact", "Menus/Favorites", "MapUI/SearchBox", "MapUI/Results" })
                Find(menu).SetActive(true);
            // Three frames give the layout time to run before any values are read.
            TestScene.Frames(3);

            Assert.Equal(401, Find("Contact/Panel/Text").GetComponent<UILabel>().lineWidth);
            Assert.Equal(500.85f, Find("FavoriteRow/Background").transform.localScale.x, 2);
            Assert.Equal(401, Find("FavoriteRow/TitleLabel").GetComponent<UILabel>().lineWidth);
            Assert.Equal(320f, Find("SearchBox/SearchInput").GetComponent<BoxCollider>().extents.x);
            Assert.Equal(320f, Find("MapUI/Results").transform.localPosition.x);
        }
        finally
        {
            // Unsetting the variable and clearing the engine give later tests the default screen.
            Environment.SetEnvironmentVariable("UNITY_SCREEN", null);
            Engine.Clear();
        }
    }
}

public class MapToggleTests
{
    [Fact]
    public void AClickWhileTheSliderStillSnapsLeavesThePanelWhereTheClickSentIt()
    {
        TestScene.Fresh();
        try
        {
            Engine.Clear();
            Scene.Build();
            GameObject bar = ScreenFitTests.Find("DenmarkButtons/ToggleBar");
            bar.SetActive(true);
            TestScene.Frames(3);
            ToggleButton toggle = ScreenFitTests.Find("ToggleBar/Track/ToggleButton").GetComponent<ToggleButton>();

            // Moving the bar to x = 50 leaves it where a slide might, before it snaps back.
            bar.transform.localPosition = new Vector3(50f, 0f, 0f);
            // A press release followed by a click, the order in which a tap delivers them.
            toggle.SendMessage("OnPress", false);
            toggle.SendMessage("OnClick");
            // Runs frames in real time for 0.4 seconds, sleeping 10 ms between them, so any timed
            // movement can finish.
            for (DateTime end = DateTime.Now.AddSeconds(0.4); DateTime.Now < end; System.Threading.Thread.Sleep(10))
                Engine.Frame();

            // The bar ends at 0, where the click sent it, rather than where the slide left it.
            Assert.Equal(0f, bar.transform.localPosition.x);
        }
        finally
        {
            Engine.Clear();
        }
    }
}
