/*
 * Tests the viewer over three saved colours. Taps on #eachbox act in whichever mode the last icon
 * picked (delete, copy or edit). The tests compare the displayed codes with value.csv to show when
 * the file is written.
 */
using Microsoft.Maui.ApplicationModel.DataTransfer;

namespace UIArt01.Tests;

public class ViewerTests
{
    const string Red = "255,0,0,#FF0000,false";
    const string Green = "0,255,0,#00FF00,false";
    const string Blue = "0,0,255,#0000FF,false";

    static RunningApp OpenViewer()
    {
        var app = new RunningApp(Red, Green, Blue);
        app.Do(() => app.Navigation.NavigateTo("viewer"));
        return app;
    }

    /// <summary>
    /// The codes in display order, which is newest first.
    /// </summary>
    static string[] Codes(RunningApp app) => app.Root.FindAll("#colorcode").Select(code => code.TextContent).ToArray();

    [Fact]
    public async Task ShowsNewestFirstAndCopiesTheTappedCode()
    {
        using var app = OpenViewer();

        // The file holds red, green, blue, so display index 0 is the last line.
        Assert.Equal(new[] { "#0000FF", "#00FF00", "#FF0000" }, Codes(app));
        app.Do(() => app.Root.FindAll("#eachbox")[1].Click());
        Assert.Equal("#00FF00", await Clipboard.Default.GetTextAsync());
    }

    [Fact]
    public void DeleteWritesOnConfirmAndCancelReloadsTheFile()
    {
        using var app = OpenViewer();

        // After the delete icon, the tap removes blue (display index 0) from the list at once, but
        // the file changes only on confirm.
        app.Do(() => app.Root.Find("img[src$='/delete.svg']").Click());
        app.Do(() => app.Root.FindAll("#eachbox")[0].Click());
        Assert.Equal(new[] { "#00FF00", "#FF0000" }, Codes(app));
        app.Do(() => app.Root.Find("#confirmimg").Click());
        Assert.Equal(new[] { Red, Green }, File.ReadAllLines(RunningApp.CsvPath));

        app.Do(() => app.Root.Find("img[src$='/delete.svg']").Click());
        app.Do(() => app.Root.FindAll("#eachbox")[0].Click());
        // Cancel reloads the file, so green, which was removed only on screen, comes back.
        app.Do(() => app.Root.Find("#canselimg").Click());
        Assert.Equal(new[] { "#00FF00", "#FF0000" }, Codes(app));
        Assert.Equal(new[] { Red, Green }, File.ReadAllLines(RunningApp.CsvPath));
    }

    [Fact]
    public void CopyWritesTheCopyBesideItsOriginal()
    {
        using var app = OpenViewer();

        app.Do(() => app.Root.Find("img[src$='/copy.svg']").Click());
        // Display index 1 is green, and its copy goes directly after it in the file.
        app.Do(() => app.Root.FindAll("#eachbox")[1].Click());

        Assert.Equal(new[] { Red, Green, Green, Blue }, File.ReadAllLines(RunningApp.CsvPath));
    }

    [Fact]
    public void EditMarksTheTappedEntryAndOpensTheColourPage()
    {
        using var app = OpenViewer();

        app.Do(() => app.Root.Find("img[src$='/edit.svg']").Click());
        app.Do(() => app.Root.FindAll("#eachbox")[0].Click());

        // Blue is the file's last line, and its flag of true is what Color's OnInitialized picks
        // up as the entry to edit.
        Assert.Equal(new[] { Red, Green, "0,0,255,#0000FF,true" }, File.ReadAllLines(RunningApp.CsvPath));
        Assert.EndsWith("/color", app.Navigation.Uri);
    }
}
