// Stand-in for the StartApp ad SDK: it shows no ads, and prints a line where one would show.
using System;

namespace StartApp
{
    public static class StartAppWrapper
    {
        public static bool splashShown;

        public static void init()
        {
        }

        public static void loadAd()
        {
        }

        public static void showAd()
        {
            Console.WriteLine("[ad] interstitial");
        }

        public static void showSplash()
        {
            if (!splashShown)
                Console.WriteLine("[ad] splash");
            splashShown = true;
        }
    }
}
