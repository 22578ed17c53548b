/*
 * Each method passes a fixed help or tool information address to BrowserHelper.LaunchUrl, and
 * PngGauntletHome exposes the home address as a string for callers that need it.
 */
using Brilania.Forms;

namespace PngGauntlet
{
    static class URLs
    {

        public static void GoToPngOutInfo()
        {
            BrowserHelper.LaunchUrl("http://www.compressor-author.example/util/pngout.htm");
        }

        public static void GoToPngGauntletHelp()
        {
            BrowserHelper.LaunchUrl("http://app-home.example/help/");
        }

        public static readonly string PngGauntletHome = "http://app-home.example/";

        internal static void GoToOptiPngInfo()
        {
            BrowserHelper.LaunchUrl("http://optipng.sourceforge.net/");
        }

        internal static void GoToDeflOptInfo()
        {
            BrowserHelper.LaunchUrl("http://www.deflate-author.example/download/");
        }
    }
}
