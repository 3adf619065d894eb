/*
 * Android launcher activity for the MAUI app; its attribute lists the configuration changes the
 * activity handles without being recreated.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace UIArt01;

[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
public class MainActivity : MauiAppCompatActivity
{
}
