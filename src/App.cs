using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace UIArt01;

/// <summary>
/// The app has one window, which shows MainPage.
/// </summary>
public class App : Application
{
    protected override Window CreateWindow(IActivationState activationState)
    {
        return new Window(new MainPage());
    }
}
