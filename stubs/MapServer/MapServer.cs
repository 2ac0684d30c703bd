// Small working replacement for the maker's map server, which cannot be reached from here. It
// answers by path alone, whatever the host, so the app reaches it through the proxy setting
// (http_proxy=http://127.0.0.1:PORT). Every answer is computed from the files in data/, read at
// each request: lakes.json, packages.json, translations/*.txt and news/*.json; any other path is
// a file under data/files/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class MapServer
{
    static readonly string[] ShortKeys = { "id", "uPosX", "uPosY", "uPosZ", "name", "postNums", "prv", "cities", "size" };
    static readonly string[] LongKeys =
    {
        "id", "height_markers", "lake_type", "creeks_out", "creeks_in", "gps_lowerleft_lat", "gps_lowerleft_long",
        "gps_upperright_lat", "gps_upperright_long", "other_info_du", "other_info_en", "other_info_dk", "other_info_de",
        "contact_phone", "contact_link", "air0", "air1", "air2", "air3", "scr0", "scr1", "scr2", "scr3", "model", "depth",
        "lake_fish", "lake_version"
    };

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8085;
        Start(port, args.Length > 1 ? args[1] : DefaultDataFolder());
        Console.WriteLine("Map server listening on port " + port);
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }

    /// <summary>The data folder beside this project's source, found upwards from the program.</summary>
    public static string DefaultDataFolder()
    {
        for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string candidate = Path.Combine(dir.FullName, "stubs", "MapServer", "data");
            if (File.Exists(Path.Combine(dir.FullName, "data", "lakes.json")))
                return Path.Combine(dir.FullName, "data");
            if (Directory.Exists(candidate))
                return candidate;
        }
        throw new DirectoryNotFoundException("stubs/MapServer/data");
    }

    public static HttpListener Start(int port, string dataFolder)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://*:" + port + "/");
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Answer(context, dataFolder));
            }
        });
        return listener;
    }

    static void Answer(HttpListenerContext context, string data)
    {
        HttpListenerResponse response = context.Response;
        try
        {
            string path = context.Request.Url.AbsolutePath;
            string query = context.Request.QueryString["lakeid"] ?? context.Request.QueryString["lang"];
            byte[] body = Compute(path, query, data);
            response.StatusCode = body == null ? 404 : 200;
            body = body ?? Encoding.UTF8.GetBytes("not found");
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e);
            response.StatusCode = 500;
        }
        response.Close();
    }

    static byte[] Json(object value)
    {
        return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));
    }

    static JObject Pick(JObject lake, string[] keys)
    {
        JObject record = new JObject();
        foreach (string key in keys)
            if (lake[key] != null)
                record[key] = key == "height_markers" ? new JValue(lake[key].ToString(Formatting.None)) : lake[key].DeepClone();
        return record;
    }

    static byte[] Compute(string path, string query, string data)
    {
        Lazy<List<JObject>> all = new Lazy<List<JObject>>(() => JArray.Parse(File.ReadAllText(Path.Combine(data, "lakes.json"))).Cast<JObject>().ToList());
        List<JObject> lakes = path.StartsWith("/getLake") ? all.Value : null;
        IEnumerable<JObject> published = lakes == null ? null : lakes.Where(l => (bool)l["published"]);
        switch (path)
        {
            case "/getLakes/":
                return Json(published.Select(l => Pick(l, ShortKeys)));
            case "/getLakesDevel/":
                return Json(lakes.Select(l => Pick(l, ShortKeys)));
            case "/getLakesAll/":
                return Json(published.Select(l => Pick(l, LongKeys)));
            case "/getLake2/":
                JObject lake = lakes.FirstOrDefault(l => (string)l["id"] == query);
                return lake == null ? null : Json(Pick(lake, LongKeys));
            case "/getPackages/":
                return File.ReadAllBytes(Path.Combine(data, "packages.json"));
            case "/getTranslation/":
                return Translation(data, query);
            case "/getNews/":
                string news = Path.Combine(data, "news", query + ".json");
                return IsPlainName(query) && File.Exists(news) ? File.ReadAllBytes(news) : null;
        }
        string file = Path.GetFullPath(Path.Combine(data, "files", path.TrimStart('/')));
        bool inside = file.StartsWith(Path.GetFullPath(Path.Combine(data, "files")) + Path.DirectorySeparatorChar);
        return inside && File.Exists(file) ? File.ReadAllBytes(file) : null;
    }

    static bool IsPlainName(string name)
    {
        return !string.IsNullOrEmpty(name) && name.All(char.IsLetter);
    }

    /// <summary>The entries as AppLocalization reads them: "key | value ;" and CRLF between entries.</summary>
    static byte[] Translation(string data, string language)
    {
        string file = Path.Combine(data, "translations", language + ".txt");
        if (!IsPlainName(language) || !File.Exists(file))
            return null;
        StringBuilder text = new StringBuilder();
        foreach (string line in File.ReadAllLines(file))
            if (line.Contains(" | "))
                text.Append(line.Replace("\\n", "\n")).Append(" ;\r\n");
        float version = float.Parse(File.ReadAllText(Path.Combine(data, "translations", "version.txt")).Trim(), System.Globalization.CultureInfo.InvariantCulture);
        return Json(new { translation = text.ToString(), version = version });
    }
}
