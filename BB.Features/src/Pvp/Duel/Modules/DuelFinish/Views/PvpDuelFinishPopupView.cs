/*
 * Popup view for the end of a duel, driven by named state holders that the constructor finds in
 * the scene tree. The result, rewards, buttons, button text, tutorial and show/hide parts each
 * switch through string-named states. The two profile components and the rewards component are
 * exposed for callers to fill. The back button is ignored until EnableCloseButton turns on back
 * and close handling.
 */
using System.Threading.Tasks;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Features.Pvp.Core.Views;
using BB.Features.Utils.Showing.Views;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;

namespace BB.Features.Pvp.Duel.Modules.DuelFinish.Views
{
    internal class PvpDuelFinishPopupView : ShareablePopupView, IPvpDuelFinishPopupView
    {
        private readonly IControlComponentHolder _duelResultStates;
        private readonly IControlComponentHolder _popupStates;
        private readonly AbstractButtonNode _closeButton;
        private readonly IControlComponentHolder _rewardsStates;
        private readonly IControlComponentHolder _buttonStates;
        /// <summary>
        /// Bound to the node named opponent_info, which SetTutorialMode switches to the tutorial
        /// state.
        /// </summary>
        private readonly IControlComponentHolder _tutorialStates;
        private readonly IControlComponentHolder _buttonTextStates;

        public PvpDuelFinishPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
            _buttonTextStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("text_cont");
            _tutorialStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("opponent_info");
            _duelResultStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("result");
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
            _rewardsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("rewards_cont");
            _buttonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("collect_share_cont");
            _closeButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_collect");

            // Both profile components wrap plain nodes, and the views factory fills their content
            // later through IPvpSetupUserProfileCommand.
            UserProfile = new PvpUserProfileComponent(rootNode.FindByIdAndVerify<AbstractNode>("user"));
            OpponentProfile = new PvpUserProfileComponent(rootNode.FindByIdAndVerify<AbstractNode>("opponent"));
            
            // Wraps the same rewards_cont node that _rewardsStates drives, so HideRewards and the
            // rewards setup act on one node.
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_cont");
            
            IgnoreBackButton();
        }

        public IRewardsComponent RewardsComponent { get; }
        public IPvpUserProfileComponent UserProfile { get; }
        public IPvpUserProfileComponent OpponentProfile { get; }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }

        public void EnableCloseButton()
        {
            HandleBackButton();
            HandleCloseButton(_closeButton);
        }

        public void SetDuelResult(bool isUserWin)
        {
            // The views factory passes false when the duel has no winner, which selects the lose
            // state.
            _duelResultStates.ToState(isUserWin ? "win" : "lose");
        }

        public void HideRewards()
        {
            // Switches the button row to its continue state alongside hiding the rewards block.
            _buttonStates.ToState("continue");
            _rewardsStates.ToState("hide_rewards");
        }

        public Task ShowAsync()
        {
            return _popupStates.ToStateAsync("show");
        }

        public void SetTutorialMode()
        {
            _buttonTextStates.ToState("continue");
            _tutorialStates.ToState("tutorial");
        }
    }
}
