/*
 * Bundles the six components of one mini-game content view behind a single object, together with
 * its frame pulse, the world position of the right screen side, and one call that sets the
 * progress of the whole content.
 */
using Monosyne;

using ContentSystem.Scenes;

using BB.Assets;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame.Views
{
    internal interface IPlainTrailMiniGameContentView : IContentView, IDisposableOwner
    {
        IPlainTrailMiniGameTierComponent TierComponent { get; }
        IPlainTrailMiniGameProgressBarComponent ProgressBarComponent { get; }
        IPlainTrailMiniGameCharacterComponent CharacterComponent { get; }
        IPlainTrailMiniGameGrandRewardsComponent GrandRewardsComponent { get; }
        IPlainTrailMiniGameBingoCounterComponent BingoCounterComponent { get; }
        IPlainTrailMiniGameFinishComponent FinishComponent { get; }

        /// <summary>
        /// A world-space point on the right side of the screen, for placing things against the
        /// visible area.
        /// </summary>
        Vector2D RightScreenSideWorldPosition { get; }
        IFramePulse FramePulse { get; }

        void SetContentProgress(float value);
    }
}
