// Stand-in for the phone's device: the app information, storage, clipboard, launcher and accelerometer that
// the app's pages call. Members that nothing calls throw NotImplementedException.
using System.Reflection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Storage;

namespace UIArt01.Phone;

public static class PhoneDevice
{
    /// <summary>
    /// Installs the device, with the app's data and cache folders under the given folder. The setters
    /// of Essentials are internal, so they are called through reflection.
    /// </summary>
    public static void Install(string folder)
    {
        Set(typeof(AppInfo), "SetCurrent", new PhoneAppInfo());
        Set(typeof(FileSystem), "SetCurrent", new PhoneFileSystem(folder));
        Set(typeof(Clipboard), "SetDefault", new PhoneClipboard());
        Set(typeof(Launcher), "SetDefault", new PhoneLauncher());
        Set(typeof(Accelerometer), "SetDefault", new PhoneAccelerometer());
    }

    static void Set(Type type, string setter, object implementation)
    {
        type.GetMethod(setter, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new[] { implementation });
    }
}

/// <summary>
/// The installed build is the ApplicationVersion that the app's project sets.
/// </summary>
class PhoneAppInfo : IAppInfo
{
    public string BuildString => typeof(MauiProgram).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
        .First(attribute => attribute.Key == "ApplicationVersion").Value;

    public string PackageName => throw new NotImplementedException();
    public string Name => throw new NotImplementedException();
    public string VersionString => throw new NotImplementedException();
    public Version Version => throw new NotImplementedException();
    public AppTheme RequestedTheme => AppTheme.Light;
    public AppPackagingModel PackagingModel => throw new NotImplementedException();
    public LayoutDirection RequestedLayoutDirection => throw new NotImplementedException();
    public void ShowSettingsUI() => throw new NotImplementedException();
}

class PhoneFileSystem : IFileSystem
{
    public PhoneFileSystem(string folder)
    {
        AppDataDirectory = Directory.CreateDirectory(Path.Combine(folder, "data")).FullName;
        CacheDirectory = Directory.CreateDirectory(Path.Combine(folder, "cache")).FullName;
    }

    public string AppDataDirectory { get; }
    public string CacheDirectory { get; }

    public Task<Stream> OpenAppPackageFileAsync(string filename) => throw new NotImplementedException();
    public Task<bool> AppPackageFileExistsAsync(string filename) => throw new NotImplementedException();
}

class PhoneClipboard : IClipboard
{
    string text;

    public Task SetTextAsync(string text)
    {
        this.text = text;
        Console.WriteLine("Clipboard: " + text);
        return Task.CompletedTask;
    }

    public Task<string> GetTextAsync() => Task.FromResult(text);
    public bool HasText => text != null;
    public event EventHandler<EventArgs> ClipboardContentChanged { add => throw new NotImplementedException(); remove => throw new NotImplementedException(); }
}

/// <summary>
/// Stands in for the package installer that a phone opens a downloaded package with.
/// </summary>
class PhoneLauncher : ILauncher
{
    public Task<bool> OpenAsync(OpenFileRequest request)
    {
        Console.WriteLine("Installer: " + request.File.FullPath + " (" + new FileInfo(request.File.FullPath).Length + " bytes)");
        return Task.FromResult(true);
    }

    public Task<bool> CanOpenAsync(Uri uri) => throw new NotImplementedException();
    public Task<bool> OpenAsync(Uri uri) => throw new NotImplementedException();
    public Task<bool> TryOpenAsync(Uri uri) => throw new NotImplementedException();
}
