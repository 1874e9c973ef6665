using BB.Assets;

namespace BB.App.Features
{
    /// <summary>
    /// The chef's splash screen shown while the standalone chef feature opens.
    /// </summary>
    public interface IChefSplashScreenView : IContentView
    {
    }
}
