/// <summary>
/// Holds fixed settings read elsewhere: the game's display name, a leaderboard identifier and an
/// image link at top level, then nested static classes grouping store links and ad unit identifiers
/// per platform, plus the title, message, button text and a timing number for a notification. Every
/// member is const or static readonly, so callers read values through the class name without
/// creating anything. The Android and IOS classes declare the same member names, so code can choose
/// one by platform and read identical fields.
/// </summary>
public static class GameInfo
{
    public const string GameName = "Brick Game Classic 1984 - No Ads";
    public static readonly string leaderboard = "YOUR_LEADERBOARD_ID";
    public const string URL_img = @"https://images.example/brick-game.png";

  

    public static class Android
    {
        public const string URL_RateApp = @"https://play.google.com/store/apps/details?id=com.example.brickgame";
        public const string URL_MoreApp = @"https://play.google.com/store/apps/developer?id=Sample+Studio";

        public const string GoogleAds_BannerAds = @"YOUR_ADMOB_ANDROID_BANNER_ID";
        public const string GoogleAds_FullAds = @"YOUR_ADMOB_ANDROID_INTERSTITIAL_ID";
        public const string GoogleAds_VideoAds = @"YOUR_ADMOB_ANDROID_VIDEO_ID";
    }

    public static class IOS
    {
        public const string URL_RateApp = @"https://www.google.com/webhp";
        public const string URL_MoreApp = @"https://www.google.com/webhp";

        public const string GoogleAds_BannerAds = @"YOUR_ADMOB_IOS_BANNER_ID";
        public const string GoogleAds_FullAds = @"YOUR_ADMOB_IOS_INTERSTITIAL_ID";
        public const string GoogleAds_VideoAds = @"YOUR_ADMOB_IOS_VIDEO_ID";
    }
    
    public static class Notification
    {
        public const int TimeShowNotification = 12;
        public const string Title = "Brick Game Classic 1984";
        public const string Message = "Comeback and set new score!!!";
        public const string Button = "Play";
    }
}
