/*
 * Defines the outer feature bar view. It accepts a content view through SetContentView and
 * declares the same boost and bingo state setters as that content view. It also exposes a boost
 * timer view and a progress target world position.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Boosts;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.Thanksgiving.RoundFeatureBar.Views
{
    internal interface IThanksgivingRoundFeatureBarView : IContentView, IDisposableOwner
    {
        Vector2D ProgressTargetWorldPosition { get; }

        IBoostTimerView BoostTimerView { get; }

        void SetContentView(IThanksgivingRoundFeatureBarContentView barContentView);

        void SetBoostState(bool isBoostActive);

        void SetNoBingoState();

        void SetOneBingoState();

        void SetMultipleBingoState(int bingoCount);
    }
}
