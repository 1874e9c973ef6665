/*
 * Round summary view for Thanksgiving progress. Every visual state goes through the
 * "rewards_summary" holder: show, show with progress, hide and boost transitions are returned as
 * tasks, and the mode is switched synchronously. Two text nodes show the progress and boost
 * progress numbers. The view also exposes two announce placeholders and finds reward placeholders
 * by name.
 */
using System.Threading.Tasks;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Content;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.Thanksgiving.RoundSummary.Views
{
    internal class ThanksgivingSummaryProgressView : RoundSummaryPartialViewBase, IThanksgivingSummaryProgressView
    {
        private readonly IControlComponentHolder _progressStates;
        private readonly AbstractTextRendererNode _progressText;
        private readonly AbstractTextRendererNode _boostProgressText;

        public ThanksgivingSummaryProgressView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _progressStates = rootNode.FindById<IControlComponentHolder>("rewards_summary");
            _progressText = rootNode.FindById<AbstractTextRendererNode>("progress_tf");
            _boostProgressText =
                rootNode.FindById<AbstractTextRendererNode>("boost_tf");
            // Found once at construction: one placeholder for the general announce and one for the
            // chest reward.
            AnnouncePlaceholder =
                _rootNode.FindById<ContainerNode>("announce_placeholder");
            AnnounceAdditionalRewardPlaceholder =
                _rootNode.FindById<ContainerNode>("announce_placeholder_chest");
        }

        public ContainerNode AnnouncePlaceholder { get; }
        public ContainerNode AnnounceAdditionalRewardPlaceholder { get; }

        public Task ShowAsync()
        {
            return _progressStates.ToStateAsync("show");
        }

        public Task ShowWithProgressAsync()
        {
            return _progressStates.ToStateAsync("show_with_progress");
        }

        public Task HideAsync()
        {
            return _progressStates.ToStateAsync("hide");
        }

        public Task ShowBoostProgressAsync()
        {
            return _progressStates.ToStateAsync("boost");
        }

        /// <summary>
        /// The state name is built from the index; e.g. index 2 gives "mode2".
        /// </summary>
        public void SetMode(int index)
        {
            _progressStates.ToState($"mode{index}");
        }

        /// <summary>
        /// Shown as the plain integer text; e.g. 15 gives "15".
        /// </summary>
        public void SetProgress(int progress)
        {
            _progressText.SetText(progress.ToString());
        }

        public void SetBoostProgress(int boostProgress)
        {
            _boostProgressText.SetText(boostProgress.ToString());
        }

        /// <summary>
        /// The name encodes the reward count and the slot; e.g. 3 rewards, slot 1 gives
        /// "placeholder_3_1". The lookup is repeated on every call.
        /// </summary>
        public ContainerNode GetRewardPlaceholder(int rewardsTotalAmount, int rewardPlaceholderIndex)
        {
            return _rootNode.FindById<ContainerNode>(
                $"placeholder_{rewardsTotalAmount}_{rewardPlaceholderIndex}");
        }
    }
}
