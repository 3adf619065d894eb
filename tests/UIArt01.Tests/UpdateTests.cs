/*
 * Runs Home against an HTTP listener on loopback. The listener serves the bytes in the served
 * dictionary by file name. It holds every .apk request until the test completes download, so a
 * test can see the downloading state. Any file the test has not put in served is cut off partway
 * through.
 */
using System.Net;
using System.Net.Sockets;
using Microsoft.Maui.Storage;

namespace UIArt01.Tests;

/// <summary>
/// Home against an update server that the test runs on this machine.
/// </summary>
public sealed class UpdateTests : IDisposable
{
    readonly HttpListener server = new();
    readonly Dictionary<string, byte[]> served = new();
    readonly string url;
    readonly TaskCompletionSource download = new();

    public UpdateTests()
    {
        // Binding port 0 lets the system choose a free port. The listener is stopped right away so
        // HttpListener can take that port.
        var port = new TcpListener(IPAddress.Loopback, 0);
        port.Start();
        url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/uiart01/";
        port.Stop();
        server.Prefixes.Add(url);
        server.Start();
        // Set before the app starts; Dispose clears it so the value does not reach later tests.
        Environment.SetEnvironmentVariable("UIART01_UPDATE_URL", url);
        _ = Task.Run(async () =>
        {
            while (true)
            {
                var context = await server.GetContextAsync();
                if (context.Request.Url.AbsolutePath.EndsWith(".apk"))
                {
                    // This await holds the package response until the test calls
                    // download.SetResult.
                    await download.Task;
                }
                // Segments.Last() is the bare file name, such as DimensionVersion.txt. For an
                // unknown name the response promises 4096 bytes, sends 1024, then aborts, so the
                // client sees a broken download.
                if (!served.ContainsKey(context.Request.Url.Segments.Last()))
                {
                    // The connection drops halfway through the file.
                    context.Response.ContentLength64 = 4096;
                    await context.Response.OutputStream.WriteAsync(new byte[1024]);
                    context.Response.Abort();
                    continue;
                }
                await context.Response.OutputStream.WriteAsync(served[context.Request.Url.Segments.Last()]);
                context.Response.Close();
            }
        });
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("UIART01_UPDATE_URL", null);
        server.Close();
    }

    [Fact]
    public async Task ShowsTheBarOnlyForANewerBuild()
    {
        served["DimensionVersion.txt"] = "1"u8.ToArray();
        using var app = new RunningApp();
        var home = app.Root.FindComponent<Components.Pages.Home>();

        // Called again by hand, so the check runs against the build just placed in served.
        await home.InvokeAsync(() => home.Instance.GetLatestVersion(url + "DimensionVersion.txt"));
        Assert.Equal("display:none;", app.Root.Find("#updatebar").GetAttribute("style"));

        served["DimensionVersion.txt"] = "2"u8.ToArray();
        await home.InvokeAsync(() => home.Instance.GetLatestVersion(url + "DimensionVersion.txt"));
        Assert.Equal("", app.Root.Find("#updatebar").GetAttribute("style"));
    }

    [Fact]
    public void TapDownloadsTheNewBuildAndHandsItToTheInstaller()
    {
        served["DimensionVersion.txt"] = "2"u8.ToArray();
        // The bytes run 0 to 255 four times over, so a truncated or reordered copy fails the byte
        // comparison below.
        served["UIArt01_2.apk"] = Enumerable.Range(0, 4096).Select(i => (byte)i).ToArray();
        using var app = new RunningApp();
        var cache = FileSystem.Current.CacheDirectory;
        // An older package left in the cache; the test expects it to be removed once the new one
        // is fetched.
        File.WriteAllText(Path.Combine(cache, "UIArt01_1.apk"), "build 1");
        var console = new StringWriter();
        var output = Console.Out;
        // PhoneLauncher writes "Installer:" and the path to the console, so output is captured
        // here and restored in finally for the other tests.
        Console.SetOut(console);
        try
        {
            // The version check that Home starts is asynchronous, so the test polls until the bar
            // appears.
            app.Root.WaitForAssertion(() => Assert.Equal("", app.Root.Find("#updatebar").GetAttribute("style")), TimeSpan.FromSeconds(10));
            app.Do(() => app.Root.Find("#updatebar").Click());
            // A Home opened again while the package downloads shows the download too.
            app.Do(() => app.Navigation.NavigateTo("info"));
            app.Do(() => app.Navigation.NavigateTo(""));
            Assert.Equal("ダウンロード中…", app.Root.Find("#updatetext").TextContent);
            download.SetResult();

            var package = Path.Combine(cache, "UIArt01_2.apk");
            app.Root.WaitForAssertion(() => Assert.Contains("Installer: " + package, console.ToString()), TimeSpan.FromSeconds(10));
            Assert.Equal(served["UIArt01_2.apk"], File.ReadAllBytes(package));
            Assert.False(File.Exists(Path.Combine(cache, "UIArt01_1.apk")));
        }
        finally
        {
            Console.SetOut(output);
        }
    }

    [Fact]
    public void ADownloadCutOffShowsTheBarAgain()
    {
        // Only the version file is served, so the package request gets 1024 of 4096 bytes before
        // the connection drops.
        served["DimensionVersion.txt"] = "2"u8.ToArray();
        using var app = new RunningApp();
        app.Root.WaitForAssertion(() => Assert.Equal("", app.Root.Find("#updatebar").GetAttribute("style")), TimeSpan.FromSeconds(10));
        app.Do(() => app.Root.Find("#updatebar").Click());
        Assert.Equal("ダウンロード中…", app.Root.Find("#updatetext").TextContent);
        download.SetResult();

        app.Root.WaitForAssertion(() => Assert.Equal("アップデート", app.Root.Find("#updatetext").TextContent), TimeSpan.FromSeconds(10));
        Assert.Equal("", app.Root.Find("#updatebar").GetAttribute("style"));
        // After the cut-off there is no partial package left in the cache.
        Assert.False(File.Exists(Path.Combine(FileSystem.Current.CacheDirectory, "UIArt01_2.apk")));
    }
}
