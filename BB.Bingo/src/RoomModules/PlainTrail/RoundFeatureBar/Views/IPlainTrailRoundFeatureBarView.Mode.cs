/*
 * Lets the round feature bar show a given mode, chosen by index.
 */
using BB.Assets;

using ContentSystem.Scenes;

using Monosyne;

namespace BB.Bingo.RoomModules.PlainTrail.RoundFeatureBar.Views
{
    internal partial interface IPlainTrailRoundFeatureBarView : IContentView, IDisposableOwner
    {
        void SetMode(int modeIndex);
    }
}
