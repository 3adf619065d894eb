/*
 * Routes the app by its address. The Router scans the app's assembly for routable components, and
 * its Found template renders whichever one matches, through RouteView with that route's data.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace UIArt01.Components
{
    /// <summary>
    /// Shows the page whose route matches the address.
    /// </summary>
    public class Routes : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Router>(0);
            // MauiProgram sits in the app's own assembly, so pages declared there, such as Color
            // at /color, are the ones the router can find.
            builder.AddComponentParameter(1, "AppAssembly", typeof(MauiProgram).Assembly);
            builder.AddComponentParameter(2, "Found", (RenderFragment<RouteData>)(routeData => content =>
            {
                content.OpenComponent<RouteView>(3);
                content.AddComponentParameter(4, "RouteData", routeData);
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
