using Microsoft.Maui.Hosting;
using UIArt01.DI;

namespace UIArt01;

/// <summary>
/// Builds the app for every platform start.
/// </summary>
public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder.UseMauiApp<App>();

        builder.Services.AddMauiBlazorWebView();
        // One state for every Home, so a download in progress is seen when Home is opened again.
        builder.Services.AddSingleton<UpdateState>();

        return builder.Build();
    }
}
