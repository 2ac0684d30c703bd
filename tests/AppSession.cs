using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>
/// The app started the README's way: the example in its own process, its requests going through
/// http_proxy to the map server replacement running in this process, a fresh data path, commands
/// on standard input.
/// </summary>
sealed class AppSession : IDisposable
{
    static readonly Lazy<int> server = new Lazy<int>(() => StartServer(MapServer.DefaultDataFolder()));
    readonly Process process;
    readonly StringBuilder output = new StringBuilder();
    int mark;
    public readonly string DataPath;

    public static int Server { get { return server.Value; } }

    public static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public static int StartServer(string dataFolder, int port = 0)
    {
        port = port == 0 ? FreePort() : port;
        MapServer.Start(port, dataFolder);
        return port;
    }

    /// <summary>A server whose answers on the given path fail (500); every other path is answered as usual.</summary>
    public static int StartServerFailing(string path)
    {
        int port = StartServer(MapServer.DefaultDataFolder());
        HttpListener failing = new HttpListener();
        failing.Prefixes.Add("http://*:" + port + path);
        failing.Start();
        System.Threading.Tasks.Task.Run(async () =>
        {
            while (true)
            {
                HttpListenerContext context = await failing.GetContextAsync();
                context.Response.StatusCode = 500;
                context.Response.Close();
            }
        });
        return port;
    }

    /// <summary>A copy of the server's data to change for one test.</summary>
    public static string CopyOfData()
    {
        string copy = Path.Combine(Path.GetTempPath(), "lakemap-data-" + Guid.NewGuid());
        foreach (string file in Directory.GetFiles(MapServer.DefaultDataFolder(), "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(copy, Path.GetRelativePath(MapServer.DefaultDataFolder(), file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        return copy;
    }

    public AppSession(int? port = null, string dataPath = null, params string[] settings)
    {
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "lakemap-app-" + Guid.NewGuid());
        string example = AppContext.BaseDirectory.Replace(Path.DirectorySeparatorChar + "tests" + Path.DirectorySeparatorChar, Path.DirectorySeparatorChar + "example" + Path.DirectorySeparatorChar);
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(example, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            StandardOutputEncoding = Encoding.UTF8,
            StandardInputEncoding = new UTF8Encoding(false)
        };
        foreach (string name in new[] { "UNITY_SCREEN", "UNITY_LANGUAGE", "UNITY_LOCATION" })
            start.Environment.Remove(name);
        start.Environment["UNITY_DATA_PATH"] = DataPath;
        start.Environment["http_proxy"] = "http://127.0.0.1:" + (port ?? Server);
        foreach (string setting in settings)
            start.Environment[setting.Split('=')[0]] = setting.Split('=')[1];
        process = Process.Start(start);
        process.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
        process.ErrorDataReceived += (sender, e) => { };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
    }

    /// <summary>Runs the commands in a fresh app, once it has started, and returns what they printed.</summary>
    public static string Run(string commands, params string[] settings)
    {
        using (AppSession app = new AppSession(null, null, settings))
            return app.Started().Send(commands).Finish();
    }

    /// <summary>Waits until start-up is done (the loading label is gone); what is printed from here on counts.</summary>
    public AppSession Started()
    {
        return ShowUntil(shown => !shown.Contains("LoadingLabel"));
    }

    /// <summary>Shows the screen until what it shows passes the check; what is printed from here on counts.</summary>
    public AppSession ShowUntil(Func<string, bool> check)
    {
        for (int i = 0; i < 100; i++)
        {
            int shows = Output.Split("unknown command: shown").Length;
            Send("wait 0.1;show;shown");
            while (Output.Split("unknown command: shown").Length == shows && !process.HasExited)
                Thread.Sleep(20);
            if (check(LastShow(Output)))
            {
                mark = Output.Length;
                return this;
            }
        }
        throw new TimeoutException("the app never showed what was awaited");
    }

    public AppSession Send(string commands)
    {
        process.StandardInput.WriteLine(commands.Replace(";", "\n"));
        process.StandardInput.Flush();
        return this;
    }

    public string Output
    {
        get { lock (output) return output.ToString(); }
    }

    /// <summary>Waits until the app has printed the text.</summary>
    public AppSession Expect(string text)
    {
        for (int i = 0; i < 300 && !Output.Contains(text); i++)
            Thread.Sleep(100);
        Assert.Contains(text, Output);
        return this;
    }

    public string Finish()
    {
        process.StandardInput.Close();
        Assert.True(process.WaitForExit(90000), "the app did not end");
        process.WaitForExit();
        return Output.Substring(mark);
    }

    /// <summary>What the last `show` printed.</summary>
    public static string LastShow(string output)
    {
        return output.Substring(output.LastIndexOf("camera:"));
    }

    /// <summary>The SecuredPlayerPrefs keys the app kept.</summary>
    public string[] PrefKeys()
    {
        string file = Path.Combine(DataPath, "PlayerPrefs.json");
        return File.Exists(file) ? Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(file)).Properties().Select(p => p.Name).ToArray() : new string[0];
    }

    public void Dispose()
    {
        if (!process.HasExited)
            process.Kill();
        process.Dispose();
    }
}
