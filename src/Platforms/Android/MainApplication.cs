/*
 * Android application class that builds the app through the shared MauiProgram.CreateMauiApp when
 * the platform starts it.
 */
using Android.App;
using Android.Runtime;

namespace UIArt01;

[Application]
public class MainApplication : MauiApplication
{
    public MainApplication(IntPtr handle, JniHandleOwnership ownership)
        : base(handle, ownership)
    {
    }

    protected override Microsoft.Maui.Hosting.MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
}
