/*
 * Shows a confirmation popup after a wheel offer purchase, with a fixed title, the reward's name
 * and the reward's icon. InitializeComponents finds the scene nodes by id. The constructor body
 * then wires the continue button, so that lookup must already have run when the constructor body
 * starts. Callers chain WithReward after construction to fill in the text and icon.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.Views.Generic;
using BB.Features.WheelOfOffers.Utils;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Core;
using Monosyne.Fsm;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.WheelOfOffers.Views
{
    /// <summary>
    /// The node ids looked up in InitializeComponents must exist in the scene object named here.
    /// </summary>
    [SceneResource("builtin/features/woo", "purchase_confirmation.object")]
    public class WheelPurchaseConfirmationPopup : PopupWithFrame<Unit>, IWheelPurchaseConfirmationPopup
    {
        private readonly IWheelOfOffersRewardsViewFactory _rewardViewFactory;
        private readonly WheelOfOffersRewardStringProvider _rewardStringProvider;

        private RewardModel            _reward;
        private TtfTextNode            _tf_num;
        private ButtonNode             _button_continue;
        private ControlNode            _icon_placeholder;
        private ContainerNode          _mc_sfxButtonSound;

        public WheelPurchaseConfirmationPopup(ContainerNode                    rootNode,
                                              IHierarchicContentManager        contentManager,
                                              IWheelOfOffersRewardsViewFactory rewardViewFactory,
                                              IUiFactory                       uiFactory,
                                              WheelOfOffersRewardStringProvider rewardStringProvider)

            : base(rootNode, contentManager, uiFactory)
        {
            _rewardViewFactory    = rewardViewFactory;
            _rewardStringProvider = rewardStringProvider;
            Title                 = "Purchase Complete!";

            // Continue is routed to the popup's close handling, and the default close button is
            // hidden, so continue is what dismisses the popup.
            HandleCloseButton(_button_continue);
            HideCloseButton();
        }

        /// <summary>
        /// Returns this so the call can be chained. Each call adds another reward view to the
        /// placeholder, because no earlier child is removed here.
        /// </summary>
        public IWheelPurchaseConfirmationPopup WithReward(RewardModel reward)
        {
            _reward        = reward;
            _tf_num.SetText(_rewardStringProvider.GetRewardName(reward));

            // The view is built at the placeholder's size and then scaled into it with its aspect
            // ratio kept and StretchDirection.Out.
            var rewardView = _rewardViewFactory.Create(reward, _icon_placeholder.BoundingRect.Size(), false);
            rewardView.Content.Scale(_icon_placeholder, StretchMode.MaintainAspect, StretchDirection.Out);
            _icon_placeholder.AddChild(rewardView);

            return this;
        }

        private void Button_continue_Up()
        {
            // Drives the button's own state machine with the "up" event, as a release would.
            _button_continue.StateMachine.SendEvent("up");
        }

        private Task Button_continue_Up_Async()
        {
            // Sends the same "up" event through SendEventAsync and returns its task, so a caller
            // can wait for the transition.
            return SendEventAsync(_button_continue, "up");
        }

        protected override void InitializeComponents()
        {
            _tf_num            = _rootNode.FindById<TtfTextNode>("tf_num");
            _button_continue     = _rootNode.FindById<ButtonNode>("button_continue");
            _icon_placeholder  = _rootNode.FindById<ControlNode>("icon_placeholder");
            // The sound node is searched under the continue button rather than under the popup
            // root.
            _mc_sfxButtonSound = _button_continue.FindById<ContainerNode>("mc_sfxButtonSound");
            // The fields are assigned before the base initialization runs.
            base.InitializeComponents();
        }
    }
}
