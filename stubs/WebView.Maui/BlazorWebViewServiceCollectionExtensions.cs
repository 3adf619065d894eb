// Stand-in for Microsoft.AspNetCore.Components.WebView.Maui (not served here): registers the web view's
// services by handing on to the served Microsoft.AspNetCore.Components.WebView.
namespace Microsoft.Extensions.DependencyInjection;

public static class BlazorWebViewServiceCollectionExtensions
{
    public static IServiceCollection AddMauiBlazorWebView(this IServiceCollection services)
    {
        return services.AddBlazorWebView();
    }
}
