/*
 * iOS app delegate that builds the app through MauiProgram.CreateMauiApp.
 */
using Foundation;
    
namespace UIArt01;

[Register("AppDelegate")]
public class AppDelegate : MauiUIApplicationDelegate
{
    protected override Microsoft.Maui.Hosting.MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
}
