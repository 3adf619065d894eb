using Microsoft.Maui.Devices.Sensors;
using UIArt01.Phone;

namespace UIArt01.Tests;

public class ColorTests
{
    const string Red = "255,0,0,#FF0000,false";
    const string Blue = "0,0,255,#0000FF,false";

    static void Tilt(string reading) => Assert.True(((PhoneAccelerometer)Accelerometer.Default).Read(reading));

    [Fact]
    public void SavesANewColourAfterTheSavedOnes()
    {
        using var app = new RunningApp(Red);
        app.Do(() => app.Navigation.NavigateTo("color"));

        app.Do(() => Tilt("1 0 -1"));
        // The tilt 1, 0, -1 scales to 255, 128 and 0. The middle value comes from (0+1)*127.5 =
        // 127.5, which rounds away from zero to 128 (hex 80).
        Assert.Equal("#FF8000", app.Root.Find("#colorcode").TextContent);
        app.Do(() => app.Root.Find("#confirmimg").Click());

        Assert.Equal(new[] { Red, "255,128,0,#FF8000,false" }, File.ReadAllLines(RunningApp.CsvPath));
        Assert.EndsWith("/viewer", app.Navigation.Uri);
        // Confirming navigates to the viewer, which disposes Color, and Dispose stops the sensor.
        Assert.False(Accelerometer.Default.IsMonitoring);
    }

    [Fact]
    public void EditingReplacesTheFlaggedEntryInPlace()
    {
        using var app = new RunningApp(Red, "0,255,0,#00FF00,true", Blue);
        app.Do(() => app.Navigation.NavigateTo("color"));

        Assert.Equal("#00FF00", app.Root.Find("#colorcode").TextContent);
        // The Y reading of 2 is clamped to 1, giving 255. The Z reading of -0.5 gives 0.5*127.5 =
        // 63.75, which rounds to 64 (hex 40).
        app.Do(() => Tilt("0 2 -0.5"));
        app.Do(() => app.Root.Find("#confirmimg").Click());

        Assert.Equal(new[] { Red, "128,255,64,#80FF40,false", Blue }, File.ReadAllLines(RunningApp.CsvPath));
    }

    [Fact]
    public void LeavingWithoutSavingClearsTheFlag()
    {
        using var app = new RunningApp(Red, "0,255,0,#00FF00,true");
        app.Do(() => app.Navigation.NavigateTo("color"));
        app.Do(() => Tilt("1 1 1"));

        app.Do(() => app.Navigation.NavigateTo(""));

        // Navigating home disposes Color before any save, so only the flag is rewritten.
        Assert.Equal(new[] { Red, "0,255,0,#00FF00,false" }, File.ReadAllLines(RunningApp.CsvPath));
    }
}
