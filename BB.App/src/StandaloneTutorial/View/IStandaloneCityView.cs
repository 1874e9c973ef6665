using BB.Assets;

namespace BB.App.StandaloneTutorial.View
{
    /// <summary>
    /// The city background shown behind the standalone tutorial.
    /// </summary>
    internal interface IStandaloneCityView : IContentView
    {
    }
}
