// Stand-in for Microsoft.AspNetCore.Components.WebView.Maui (not served here): the view that the app's page
// holds, with what the app sets on it. The phone stand-in (stubs/Phone) shows it.
using Microsoft.Maui.Controls;

namespace Microsoft.AspNetCore.Components.WebView.Maui;

/// <summary>
/// The web view that shows the app's Blazor components.
/// </summary>
public class BlazorWebView : View
{
    /// <summary>
    /// The host page's path in the app, such as wwwroot/index.html.
    /// </summary>
    public string HostPage { get; set; }

    public List<RootComponent> RootComponents { get; } = new();
}

/// <summary>
/// A component rendered in the element that the selector names on the host page.
/// </summary>
public class RootComponent
{
    public string Selector { get; set; }

    public Type ComponentType { get; set; }
}
