/*
 * Internal to its assembly, this tier progress view is first given the minigame model and tile
 * count through SetData. After that, progress is expressed as a tile index, applied at once
 * through SetProgress or returned by GetProgressAnimation as an action.
 */
namespace BB.Features.DiceMetaChallange.Minigame.Views.Components
{
    using BB.Features.DiceMetaChallange.Infrastructure.Models;
    using Monosyne.Actions.Interval;

    internal interface ITierProgressComponent
    {
        void SetData(DiceMetaMinigameModel model, int tilesCount);

        /// <summary>
        /// Returns the animation instead of playing it, so the caller decides when it runs.
        /// </summary>
        AbstractIntervalAction GetProgressAnimation(int currentTileIndex);

        void SetProgress(int currentTileIndex);

        void SetAnimationDuration(int progressDurationMs);
    }
}
