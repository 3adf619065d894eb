/*
 * Starts an app with no value.csv and checks that Home renders first. It then follows Home's info
 * link by its href through the navigation manager.
 */
namespace UIArt01.Tests;

public class StartTests
{
    [Fact]
    public void StartsOnHomeAndReachesInfoThroughItsLink()
    {
        using var app = new RunningApp();

        Assert.Equal("Dimension", app.Root.Find("#title").TextContent);
        Assert.Equal(3, app.Root.FindAll("#toolbar a").Count);

        app.Do(() => app.Navigation.NavigateTo(app.Root.Find("#toolbar a[href=info]").GetAttribute("href")));
        Assert.Contains("UIArtシリーズ", app.Root.Find("#sentences").TextContent);
    }
}
