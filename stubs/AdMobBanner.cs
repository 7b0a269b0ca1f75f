// Stand-in for the AdMob banner, an ad service: it shows nothing and only keeps whether it would show.
public static class AdMobBanner
{
    public static bool showing { get; private set; }

    public static void Show()
    {
        showing = true;
    }

    public static void Hide()
    {
        showing = false;
    }
}
