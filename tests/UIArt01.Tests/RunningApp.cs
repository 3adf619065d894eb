using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using UIArt01.Phone;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UIArt01.Tests;

/// <summary>
/// The app as the phone joins it, on a fresh device: MauiProgram, the window's web view, and its root
/// component rendered by bUnit with the app's own services behind bUnit's.
/// </summary>
sealed class RunningApp : IDisposable
{
    readonly string folder = Directory.CreateTempSubdirectory().FullName;
    readonly BunitContext context = new();

    /// <summary>
    /// Starts the app with value.csv holding the given lines, if any.
    /// </summary>
    public RunningApp(params string[] csv)
    {
        PhoneDevice.Install(folder);
        if (csv.Length > 0)
        {
            File.WriteAllLines(CsvPath, csv);
        }
        var mauiApp = MauiProgram.CreateMauiApp();
        var window = (Window)mauiApp.Services.GetRequiredService<IApplication>().CreateWindow(null);
        var rootComponent = ((BlazorWebView)((ContentPage)window.Page).Content).RootComponents.Single();
        context.Services.AddFallbackServiceProvider(mauiApp.Services);
        Root = context.Render(builder =>
        {
            builder.OpenComponent(0, rootComponent.ComponentType);
            builder.CloseComponent();
        });
    }

    public IRenderedComponent<IComponent> Root { get; }

    /// <summary>
    /// Does one step of the test on the app's dispatcher and waits for it, as the version check that Home starts
    /// may hold the dispatcher when the step comes, and bUnit's clicks and navigation would then run later.
    /// </summary>
    public void Do(Action step) => Root.InvokeAsync(step).Wait();

    public NavigationManager Navigation => context.Services.GetRequiredService<NavigationManager>();

    public static string CsvPath => Path.Combine(FileSystem.Current.AppDataDirectory, "value.csv");

    public void Dispose()
    {
        context.Dispose();
        Directory.Delete(folder, true);
    }
}
