/// <summary>
/// Static game state that every script shares: the current scene, score, episode and level (both
/// starting at 1), bullet and headshot counts, and pause and refill flags.
/// </summary>
public static class Constant
{
    public enum Scenes { BuyCoin, Store, LevelSelect, Gameplay }

    public static class SceneNames
    {
        public const string Level_Select = "LevelSelect";
    }

    public static Scenes Current_Scene;
    public static int totalScore;
    public static int CURRENT_EPISODE = 1;
    public static int CURRENT_LEVEL = 1;
    public static int totalHeadShotsCount;
    public static int totalBullets;
    public static bool isGamePaused;
    public static bool isFromPause;
    public static bool isBulletsRefilled;
}
