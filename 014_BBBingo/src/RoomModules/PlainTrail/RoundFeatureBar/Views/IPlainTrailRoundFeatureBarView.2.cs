using BB.Assets;

using ContentSystem.Scenes;

using Monosyne;

namespace BB.Bingo.RoomModules.PlainTrail.RoundFeatureBar.Views
{
    /// <summary>
    /// Round feature bar. Flying items land at FlyingItemFlyEndWordPosition.
    /// </summary>
    internal interface IPlainTrailRoundFeatureBarView : IContentView, IDisposableOwner
    {
        Vector2D FlyingItemFlyEndWordPosition { get; }

        void SetMode(int modeIndex);
        void SetBingoCount(int bingosCount);
    }
}
