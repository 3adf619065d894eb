using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Storage;

namespace UIArt01.Components.Pages;

/// <summary>
/// Makes a colour from the phone's tilt: the X, Y and Z axes give red, green and blue.
/// </summary>
[Route("/color")]
public class Color : ComponentBase, IDisposable
{
    [Inject]
    private NavigationManager NavigationManager { get; set; }

    List<Viewer.ColorData> ColorList = new();
    /// <summary>
    /// The entry that the viewer flagged for editing, or -1 when saving adds a new entry.
    /// </summary>
    int editindex = -1;
    int red = 0;
    int green = 0;
    int blue = 0;
    string path = Path.Combine(FileSystem.Current.AppDataDirectory, "value.csv");

    const string ScopeAttribute = "b-q8m3tz5wcv";

    string colorcode => "#" + red.ToString("X2") + green.ToString("X2") + blue.ToString("X2");

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", "content");
        builder.AddAttribute(2, ScopeAttribute);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "id", "topbar");
        builder.AddAttribute(5, ScopeAttribute);
        builder.OpenComponent<NavLink>(6);
        builder.AddComponentParameter(7, "href", "");
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(homeContent =>
        {
            homeContent.AddMarkupContent(9, "<img id=\"homeimg\" src=\"./images/home.svg\" b-q8m3tz5wcv>");
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(10, "\r\n        ");

        builder.OpenElement(11, "img");
        builder.AddAttribute(12, "id", "confirmimg");
        builder.AddAttribute(13, "src", "./images/confirm.svg");
        builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, confirm));
        builder.AddAttribute(15, ScopeAttribute);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(16, "\r\n    ");

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "id", "colorcircle");
        builder.AddAttribute(19, "style", "background:" + colorcode + ";");
        builder.AddAttribute(20, ScopeAttribute);
        builder.CloseElement();
        builder.AddMarkupContent(21, "\r\n    ");

        builder.OpenElement(22, "p");
        builder.AddAttribute(23, "id", "colorcode");
        builder.AddAttribute(24, ScopeAttribute);
        builder.AddContent(25, colorcode);
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Reads the saved colours as the viewer does; a flagged entry is the one being edited, and the page
    /// starts from its colour.
    /// </summary>
    protected override void OnInitialized()
    {
        if (File.Exists(path))
        {
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] readline = line.Split(",");
                ColorList.Add(new Viewer.ColorData { red = readline[0], green = readline[1], blue = readline[2], code = readline[3], flag = readline[4] });
                if (readline[4] == "true")
                {
                    editindex = ColorList.Count - 1;
                    red = int.Parse(readline[0]);
                    green = int.Parse(readline[1]);
                    blue = int.Parse(readline[2]);
                }
            }
        }

        if (Accelerometer.Default.IsSupported)
        {
            Accelerometer.Default.ReadingChanged += readingchanged;
            Accelerometer.Default.Start(SensorSpeed.UI);
        }
    }

    /// <summary>
    /// Readings come from the sensor's thread, so the colour changes on the page's own.
    /// </summary>
    void readingchanged(object sender, AccelerometerChangedEventArgs e)
    {
        InvokeAsync(() =>
        {
            red = scale(e.Reading.Acceleration.X);
            green = scale(e.Reading.Acceleration.Y);
            blue = scale(e.Reading.Acceleration.Z);
            StateHasChanged();
        });
    }

    /// <summary>
    /// A reading in g, held to -1..1, becomes 0..255.
    /// </summary>
    static int scale(float g)
    {
        return (int)Math.Round((Math.Clamp(g, -1.0, 1.0) + 1) * 127.5, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Replaces the edited entry in place, or adds a new one, then shows the viewer.
    /// </summary>
    void confirm()
    {
        Viewer.ColorData entry = editindex > -1 ? ColorList[editindex] : new Viewer.ColorData();
        if (editindex == -1)
        {
            ColorList.Add(entry);
        }
        entry.red = red.ToString();
        entry.green = green.ToString();
        entry.blue = blue.ToString();
        entry.code = colorcode;
        entry.flag = "false";
        editindex = -1;
        csvupdate();
        NavigationManager.NavigateTo("/viewer");
    }

    private void csvupdate()
    {
        File.WriteAllLines(path, ColorList.Select(c => c.red + "," + c.green + "," + c.blue + "," + c.code + "," + c.flag), Encoding.UTF8);
    }

    /// <summary>
    /// Leaving the page stops the sensor, and leaving without saving leaves no entry flagged.
    /// </summary>
    public void Dispose()
    {
        Accelerometer.Default.ReadingChanged -= readingchanged;
        if (Accelerometer.Default.IsMonitoring)
        {
            Accelerometer.Default.Stop();
        }
        if (editindex > -1)
        {
            ColorList[editindex].flag = "false";
            csvupdate();
        }
    }
}
