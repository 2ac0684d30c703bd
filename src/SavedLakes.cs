/*
 * Stores the URLs kept for one lake, keyed by its integer id: four airphoto URLs, four screenmap
 * URLs and one model URL, all as public fields. Both full constructors copy their arguments
 * straight into the fields in matching order, with no checks.
 */
using System;
using JsonFx.Json;

[Serializable]
public class SavedLakes
{
    public int lakeId;
    public string AirphotoURL0;
    public string AirphotoURL1;
    public string AirphotoURL2;
    public string AirphotoURL3;
    public string ScreenmapURL0;
    public string ScreenmapURL1;
    public string ScreenmapURL2;
    public string ScreenmapURL3;
    public string ModelURL;

    /// <summary>
    /// Leaves lakeId at 0 and every URL null.
    /// </summary>
    public SavedLakes()
    {
    }

    /// <summary>
    /// Keeps only saveLake.Id, not the Lake itself; a null saveLake throws before any field is set.
    /// </summary>
    public SavedLakes(Lake saveLake, string airphotoURL0, string airphotoURL1, string airphotoURL2, string airphotoURL3, string screenmapUrl0, string screenmapUrl1, string screenmapUrl2, string screenmapUrl3, string modelURL)
    {
        lakeId = saveLake.Id;
        AirphotoURL0 = airphotoURL0;
        AirphotoURL1 = airphotoURL1;
        AirphotoURL2 = airphotoURL2;
        AirphotoURL3 = airphotoURL3;
        ScreenmapURL0 = screenmapUrl0;
        ScreenmapURL1 = screenmapUrl1;
        ScreenmapURL2 = screenmapUrl2;
        ScreenmapURL3 = screenmapUrl3;
        ModelURL = modelURL;

    }

    /// <summary>
    /// Takes the id directly, for callers holding no Lake object.
    /// </summary>
    public SavedLakes(int saveLakeId, string airphotoURL0, string airphotoURL1, string airphotoURL2, string airphotoURL3, string screenmapUrl0, string screenmapUrl1, string screenmapUrl2, string screenmapUrl3, string modelURL)
    {
        lakeId = saveLakeId;
        AirphotoURL0 = airphotoURL0;
        AirphotoURL1 = airphotoURL1;
        AirphotoURL2 = airphotoURL2;
        AirphotoURL3 = airphotoURL3;
        ScreenmapURL0 = screenmapUrl0;
        ScreenmapURL1 = screenmapUrl1;
        ScreenmapURL2 = screenmapUrl2;
        ScreenmapURL3 = screenmapUrl3;
        ModelURL = modelURL;

    }
}
