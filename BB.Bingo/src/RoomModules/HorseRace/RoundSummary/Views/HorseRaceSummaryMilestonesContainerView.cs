/*
 * Hosts the milestone tier views and the reward fly-out anchors inside the round summary.
 * Placeholder nodes are found by id when the view is built. Only one tier view is kept at a time:
 * each replacement disposes the previous one. The time scale is passed on to the current tier
 * view, so animations keep the same speed after a swap.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.HorseRace.RoundSummary.Views;
using BB.Features.Utils;
using BB.MonosyneExt;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HorseRace.RoundSummary.Views
{
    internal class HorseRaceSummaryMilestonesContainerView: RoundSummaryPartialViewBase, IHorseRaceSummaryMilestonesContainerView
    {
        private readonly ContainerNode _tiersPlaceholder;
        private IRoundSummaryPartialView _tierView;

        public HorseRaceSummaryMilestonesContainerView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _tiersPlaceholder = rootNode.FindById<ContainerNode>("tiers_placeholder");
            // The two announce placeholders are exposed for callers that position reward
            // announcements.
            AnnouncePlaceholder = _rootNode.FindById<ContainerNode>("announce_placeholder");
            AnnounceAdditionalRewardPlaceholder = _rootNode.FindById<ContainerNode>("announce_placeholder_chest");
        }

        public ContainerNode AnnouncePlaceholder { get; }
        public ContainerNode AnnounceAdditionalRewardPlaceholder { get; }

        /// <summary>
        /// The id combines the total reward count and the slot index. For example, (3, 1) looks up
        /// "placeholder_3_1".
        /// </summary>
        public ContainerNode GetRewardPlaceholder(int rewardsTotalAmount, int rewardPlaceholderIndex)
        {
            return _rootNode.FindById<ContainerNode>($"placeholder_{rewardsTotalAmount}_{rewardPlaceholderIndex}");
        }
        
        public void ReplaceTierView(IRoundSummaryPartialView view)
        {
            if (_tierView != null)
            {
                // The old tier view is removed with dispose mode, so it must not be reused after a
                // replacement.
                _tiersPlaceholder.RemoveChild(_tierView, ComponentRemoveMode.Dispose);
            }
            
            _tierView = view;
            // A new view starts at the frame's current speed. Without this it would keep its own
            // scale until the next SetTimeScale call.
            _tierView.SetTimeScale(FramePulse.TimeScale);
            _tiersPlaceholder.AddChild(_tierView);
        }

        public override void SetTimeScale(float timeScale)
        {
            base.SetTimeScale(timeScale);
            
            // The null check covers calls made before the first ReplaceTierView.
            _tierView?.SetTimeScale(timeScale);
        }
    }
}
