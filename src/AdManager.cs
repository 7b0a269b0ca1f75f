/// <summary>
/// Shows the banner ad only while AdsRemoved is false; hiding always goes through.
/// </summary>
public static class AdManager
{
    public static bool AdsRemoved = false;

    public static void showAdmob()
    {
        if (!AdsRemoved)
            AdMobBanner.Show();
    }

    public static void hideAdmob()
    {
        AdMobBanner.Hide();
    }
}
