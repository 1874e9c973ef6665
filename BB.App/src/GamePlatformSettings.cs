/*
 * Holds the path of the default splash the game shows while loading.
 */
namespace BB.App
{
    public class GamePlatformSettings
    {
        public readonly string DefaultSplashPath;

        public GamePlatformSettings(string defaultSplashPath)
        {
            DefaultSplashPath = defaultSplashPath;
        }
    }
}
