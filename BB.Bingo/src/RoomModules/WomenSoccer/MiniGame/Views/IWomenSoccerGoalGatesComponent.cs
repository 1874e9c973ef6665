/*
 * Goal-gates part of a tier view. It holds the target node and a frame pulse, takes separator and
 * value views as lists, and places the target pointer by aim progress.
 */
using Monosyne;
using Monosyne.Scene.V3;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal interface IWomenSoccerGoalGatesComponent
    {
        AbstractNode TargetNode { get; }
        IFramePulse FramePulse { get; }

        /// <summary>
        /// Keyed by target number, whereas the goal-gates unit's GetBallReboundTarget takes an aim
        /// progress.
        /// </summary>
        AbstractNode GetBallReboundTarget(int targetNumber);
        void ShowBoostState(bool isBoostActive);
        void SetSeparatorViews(IReadOnlyList<IWomenSoccerGoalGatesTargetSeparatorView> separatorViews);
        void SetValueTextViews(IReadOnlyList<IWomenSoccerGoalGatesTargetValueView> valueTextViews);
        void SetTargetPointerPosition(float aimProgress);
        void SetBallReboundState();
        Task ShowGoalTextAsync(CancellationToken token);
    }
}
