/*
 * Shows a big-win reward on top of the shared reward holder base, wired to child nodes that are
 * looked up by id under a scene root. The reward text, banner slot, reward slot and icon-size
 * marker are found once in the constructor. Sizes are measured from the bounding rectangles of the
 * placeholders, animations are actions that move the root's control component to a named state and
 * wait, and the text overrides also toggle the local text node next to the base behaviour.
 */
using BB.MonosyneExt.Actions; using BB.MonosyneExt.Utils; using Monosyne.Scene.Components; using Monosyne.Scene.V3; using Monosyne.Utils; using Monosyne.Renderers; using Monosyne.Actions; using BB.Assets; using Monosyne.Components; using BB.Bingo.RoomModules.HeartsOrSpades.RoundSummary.Views;
using BB.Bingo.RoomModules.HeartsOrSpades.RoundSummary;
using BB.MonosyneExt;
using Monosyne;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Views
{
    internal class BigWinRack : HosRewardHolderBase, IBigWinRack
    {
        private readonly IControlComponentHolder _rootControlComponentHolder;
        private readonly Parameters _parameters;
        private readonly AbstractTextRendererNode _textNode;
        private readonly ContainerNode _bannerPlaceholder;
        private readonly ContainerNode _rewardPlaceholder;
        private readonly ContainerNode _rewardIconSizeHolder;

        public BigWinRack(ContainerNode rootNode, Parameters parameters) : base(rootNode)
        {
            // The state control is looked up under the root's own id, so it belongs to the root
            // node rather than to a child.
            _rootControlComponentHolder = rootNode.FindById<IControlComponentHolder>(rootNode.Id);
            _parameters = parameters;
            _textNode = rootNode.FindById<AbstractTextRendererNode>(@"reward_txt");
            _bannerPlaceholder = rootNode.FindById<ContainerNode>(@"banner_ph");
            _rewardPlaceholder = rootNode.FindById<ContainerNode>(@"reward_ph");
            _rewardIconSizeHolder = rootNode.FindById<ContainerNode>(@"reward_icon_size");
        }

        /// <summary>
        /// Measured on each read, so it follows the current layout of the reward slot instead of a
        /// cached value.
        /// </summary>
        public Size RewardsHolderSize => _rewardPlaceholder.BoundingRect.Size();

        public Size RewardIconSize => _rewardIconSizeHolder.BoundingRect.Size();

        public override void SetRewardText(string text)
        {
            _textNode.SetText(text);
            // The alignment is reapplied after every text change, using the value fixed in
            // Parameters.
            _textNode.TextRenderer.HorizontalAlignment = _parameters.RewardTextAlignment;
        }

        /// <summary>
        /// With a banner the state is "play_banner", otherwise it is "play".
        /// </summary>
        public AbstractAction GetShowBigWinAction(bool isBannerActive) =>
            _rootControlComponentHolder.ChangeStateAndWait(isBannerActive ? @"play_banner" : @"play");

        public AbstractAction GetHideBannerAction() =>
            _rootControlComponentHolder.ChangeStateAndWait(@"hide");

        /// <summary>
        /// The big-win rack does no icon scale-up, so an empty action is returned in place of an
        /// animation.
        /// </summary>
        public override AbstractAction GetScaleUpRewardIconAction() => EmptyAction.Instance;

        public override void ShowRewardText()
        {
            base.ShowRewardText();
            _textNode.Visible = true;
        }

        public override void HideRewardText()
        {
            base.HideRewardText();
            _textNode.Visible = false;
        }

        /// <summary>
        /// The banner view is fitted into the banner slot.
        /// </summary>
        public void SetBannerView(IContentView view) =>
            _bannerPlaceholder.AddWithScaling(view, StretchMode.Fit);

        /// <summary>
        /// Construction-time settings for the rack; at present only the reward text alignment.
        /// </summary>
        public class Parameters
        {
            public readonly HAlignment RewardTextAlignment;

            public Parameters(HAlignment rewardTextAlignment1)
            {
                RewardTextAlignment = rewardTextAlignment1;
            }
        }
    }
}
