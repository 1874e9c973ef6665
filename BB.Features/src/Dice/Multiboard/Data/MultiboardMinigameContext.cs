/*
 * Exposes the multiboard minigame's lap and progress-bar numbers by reading them from the base
 * model on each access, and turns dice-points highlighting on.
 */
using BB.Features.Boosts;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Dice.Communication.Models.GetData.Multiboard;
using BB.Features.SaveUpGame;

namespace BB.Features.Dice.Multiboard.Data
{
    internal class MultiboardMinigameContext : DiceMinigameContextBase, IMultiboardMinigameContext
    {
        public MultiboardMinigameContext(DiceMinigameBaseModel model, IBoostsManager boostsManager, SaveUpGameSource source) :
            base(model, boostsManager, source)
        {
        }

        public override bool IsDicePointsHighlightEnabled => true;

        /// <summary>
        /// Casts Model.Progress to MultiboardProgressModel on every read, so any other progress
        /// type throws InvalidCastException here and in TotalLaps.
        /// </summary>
        public int CurrentLap => ((MultiboardProgressModel)Model.Progress).Lap.Current;

        public int TotalLaps => ((MultiboardProgressModel)Model.Progress).Lap.Goal;

        /// <summary>
        /// The progress-bar values come from the base progress type and need no cast.
        /// </summary>
        public int CurrentProgressBarValue => Model.Progress.ProgressBar.Current;

        public int MinProgressBarValue => Model.Progress.ProgressBar.Min;

        public int MaxProgressBarValue => Model.Progress.ProgressBar.Max;
    }
}
