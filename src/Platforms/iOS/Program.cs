using UIKit;

namespace UIArt01;

public class Program
{
    /// <summary>
    /// The iOS entry point hands control to AppDelegate.
    /// </summary>
    static void Main(string[] args)
    {
        UIApplication.Main(args, null, typeof(AppDelegate));
    }
}
