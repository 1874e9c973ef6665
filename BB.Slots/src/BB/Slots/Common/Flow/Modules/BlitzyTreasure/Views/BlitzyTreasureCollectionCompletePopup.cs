/*
 * Popup for a completed collection; it closes with a bool that tells whether sharing was chosen.
 * ShowCollectionCompleteScreen fills it: it shows or hides the share option, fits an optional
 * frame node into the reward placeholder and writes the coin reward as comma-separated text.
 */
using System.Linq;
using BB.Assets;
using BB.Controllers;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Views;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Views
{
    [SlotResource(SlotPackages.Popups, "collection_complete.object")]
    internal class BlitzyTreasureCollectionCompletePopup : Popup<bool>, IBlitzyTreasureCompleteCollectionPopup
    {
        private readonly ContainerNode _rewardPlaceholder;
        private readonly AbstractTextRendererNode _completeRewardText;
        private readonly IControlComponentHolder _shareCompleteContainer;

        public Size FrameSize => _rewardPlaceholder.BoundingRect.Size();

        public BlitzyTreasureCollectionCompletePopup(ContainerNode rootNode,
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _rewardPlaceholder = rootNode.FindById<ContainerNode>("reward_placeholder");
            _completeRewardText = rootNode.FindById<AbstractTextRendererNode>("tf_complete_reward");
            _shareCompleteContainer = rootNode.FindById<ControlNode>("cb_share_complete_collection");

            var shareCompleteCheckBox = rootNode.FindByType<CheckBoxNode>().First();

            var summaryOk = rootNode.FindById<ButtonNode>("btn_complete_collection_collect");
            // The result is true only if the first checkbox found in the tree is both visible and
            // checked, so a hidden share option never reports sharing.
            summaryOk.Clicked += () => DoClose(shareCompleteCheckBox.Visible && shareCompleteCheckBox.Checked);
        }

        /// <summary>
        /// The back button does not close the popup; closing goes through the collect button.
        /// </summary>
        protected override CancelResult OnBackButton() => CancelResult.None;

        public void ShowCollectionCompleteScreen(int coinsReward, AbstractNode? frame, bool isShareAvailable)
        {
            _shareCompleteContainer.ToState(isShareAvailable ? SlotStates.Show : SlotStates.Default);
            if (frame != null)
            {
                // The frame is resized to the placeholder's size, placed at the origin, and then
                // added as a child.
                frame.BoundingRect = new Rectangle(_rewardPlaceholder.BoundingRect.Size());
                _rewardPlaceholder.AddChild(frame);
            }


            NodeUtils.ChangeText(_completeRewardText, coinsReward.ToCommaSeparatedString());
        }
    }
}
