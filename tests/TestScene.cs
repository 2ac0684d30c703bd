/*
 * Builds the small scene the rule tests run against: localization loaded from a given translation,
 * a pop-up with title and info labels, a one-row bought-lakes list, and the purchase and lake
 * manager components. All of these sit in static fields that the tests read, so Fresh must run at
 * the start of each test and tests cannot run in parallel.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh engine with a fresh data path and the few objects the rules need, wired as the app's
/// scene wires them. The map server is pointed at a closed local port, so start-up finds no server.
/// </summary>
static class TestScene
{
    public static LakeManager Manager;
    public static LakePurchase Purchase;
    public static PopUpBuilder PopUp;

    /// <summary>
    /// The default translation holds only a title. Tests that need more keys pass their own text in
    /// the same key | text ; format.
    /// </summary>
    public static void Fresh(string translation = "title | Lakes ;\r\n")
    {
        Engine.Clear();
        AppStore.ClearForTest();
        // A new GUID folder on each call gives every test an empty data path, so purchases and
        // prefs from earlier tests are not read back.
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(Path.GetTempPath(), "lakemap-tests", Guid.NewGuid().ToString()));
        Environment.SetEnvironmentVariable("http_proxy", "http://localhost:9");
        AppLocalization localization = new GameObject("AppLocalization").AddComponent<AppLocalization>();
        // The translation is written to prefs before LoadLanguage starts, so this text is the one
        // that loads.
        SecuredPlayerPrefs.SetString("localization", JsonFx.Json.JsonWriter.Serialize(new AppLocalization.Translation { translation = translation }));
        localization.StartCoroutine(localization.LoadLanguage(false));

        GameObject popUp = new GameObject("PopUp");
        // The pop-up object is built inactive and switched on only after its components and labels
        // are in place.
        popUp.SetActive(false);
        popUp.AddComponent<TweenAlpha>();
        PopUp = popUp.AddComponent<PopUpBuilder>();
        PopUp.AllObjects = new GameObject("All");
        PopUp.titleLabel = Label("Title", popUp);
        PopUp.infoLabel = Label("Info", popUp);
        popUp.SetActive(true);

        // A grid holding one row with a title label and an open button. The row's BoughtLakeButton
        // is handed to the manager.
        GameObject list = new GameObject("BoughtList");
        list.AddComponent<UIGrid>();
        GameObject row = new GameObject("Row");
        row.transform.parent = list.transform;
        BoughtLakeButton bought = row.AddComponent<BoughtLakeButton>();
        bought.lakeLabel = Label("TitleLabel", row);
        GameObject open = new GameObject("Open");
        open.transform.parent = row.transform;
        bought.lakeButton = open.AddComponent<OpenLake>();

        // Purchase is created before the manager so that it can be assigned to the manager's
        // lakePurchase.
        Purchase = new GameObject("Purchase").AddComponent<LakePurchase>();
        Manager = new GameObject("LakeManager").AddComponent<LakeManager>();
        Manager.lakePurchase = Purchase;
        Manager.boughtLakeButton = bought;
    }

    public static UILabel Label(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<UILabel>();
    }

    public static Lake AddLake(int id, string name, string cities, string postNumbers)
    {
        // The lake goes only into Manager.Lakes. Packages and purchases refer to it by its id.
        Lake lake = new Lake(new ShortLakeResponse { id = id, name = name, cities = cities, postNums = postNumbers });
        Manager.Lakes.Add(lake);
        return lake;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame();
    }
}
