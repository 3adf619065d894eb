// Stand-in for the phone: installs the device, starts the app as its platform starts do, and shows the app's
// web view in any browser on this machine.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using UIArt01;
using UIArt01.Phone;

var address = new Uri(Environment.GetEnvironmentVariable("UIART01_PHONE_URL") ?? "http://127.0.0.1:5080/");
var folder = Environment.GetEnvironmentVariable("UIART01_PHONE_FOLDER") ?? Path.Combine(Path.GetTempPath(), "UIArt01.Phone");
PhoneDevice.Install(folder);

var mauiApp = MauiProgram.CreateMauiApp();
var window = (Window)mauiApp.Services.GetRequiredService<IApplication>().CreateWindow(null);
var webView = (BlazorWebView)((ContentPage)window.Page).Content;

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ApplicationName = "UIArt01", ContentRootPath = AppContext.BaseDirectory });
builder.WebHost.UseStaticWebAssets();
builder.WebHost.UseUrls(address.ToString());
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();
app.UseWebSockets();

var manager = new PhoneWebViewManager(mauiApp.Services, address, builder.Environment.WebRootFileProvider, Path.GetFileName(webView.HostPage));
foreach (var root in webView.RootComponents)
{
    await manager.Dispatcher.InvokeAsync(() => manager.AddRootComponentAsync(root.ComponentType, root.Selector, ParameterView.Empty));
}
manager.Navigate("/");
app.Run(manager.Serve);

// Each line typed on the console is one accelerometer reading.
var accelerometer = (PhoneAccelerometer)Microsoft.Maui.Devices.Sensors.Accelerometer.Default;
_ = Task.Run(() =>
{
    for (string line; (line = Console.ReadLine()) != null;)
    {
        accelerometer.Read(line);
    }
});

Console.WriteLine("Open " + address + " in a browser. Data folder: " + Microsoft.Maui.Storage.FileSystem.Current.AppDataDirectory);
app.Run();
