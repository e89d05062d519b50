/// <summary>
/// Whether the interstitial that the splash waits for has been shown (or given up on).
/// </summary>
public static class AdController
{
    public static bool InterstitialShown;
}
