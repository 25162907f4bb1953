// Stand-in for the GssAdSdk ad SDK, an ad service that is not rebuilt: each call prints what it
// was asked; no ad is shown and nothing goes over the network.
namespace GssAdSdk
{
    public static class MelrovikAds
    {
        public static void getInterestitial (string placement)
        {
            System.Console.WriteLine("Ads: interstitial \"" + placement + "\" asked (no ad shown)");
        }

        public static void logScreen (string screen)
        {
            System.Console.WriteLine("Ads: screen \"" + screen + "\" logged");
        }

        public static void onApplicationQuit ()
        {
            System.Console.WriteLine("Ads: told that the application quits");
        }

        public static void onApplicationPause (bool isPaused)
        {
            System.Console.WriteLine("Ads: told that the application pauses: " + isPaused);
        }

        public static void onApplicationResume ()
        {
            System.Console.WriteLine("Ads: told that the application resumes");
        }
    }
}
