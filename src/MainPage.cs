using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Maui.Controls;

namespace UIArt01;

/// <summary>
/// The page is one web view that shows the Blazor pages from the host page.
/// </summary>
public class MainPage : ContentPage
{
    public MainPage()
    {
        Content = new BlazorWebView
        {
            HostPage = "wwwroot/index.html",
            RootComponents =
            {
                new RootComponent { Selector = "#app", ComponentType = typeof(Components.Routes) }
            }
        };
    }
}
