/*
 * Jackpot popup that drives its show and hide through the "popup_states" state holder and exposes
 * a rewards component built on the "rewards_cont" node. It closes itself once the base show has
 * finished. Before closing, it can play the "credit" node's "fly" state and wait for it to end,
 * depending on ShowCreditsFlying. The close result is Unit.Nothing, since the popup carries no
 * value back.
 */
using BB.Features.SaveUpGame.Common.Resources.Views.Popups;
using BB.Features.Views.Components;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using System.Threading.Tasks;
using Unit = Monosyne.Unit;
using Actions = BB.MonosyneExt.Actions;

namespace BB.Features.PickCrab.Game.Resources.Popups
{
    using BB.Assets;

    class PickCrabGameJackpotPopupView : PopupViewBase<Unit>, IPickCrabGameJackpotPopupView
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly IControlComponentHolder _creditsFlyStates;

        public IRewardsComponent RewardsComponent { get; }

        /// <summary>
        /// Read in OnShowed, so set it before the popup is shown; changing it afterwards has no
        /// effect on the current showing.
        /// </summary>
        public bool ShowCreditsFlying { get; set; }

        public PickCrabGameJackpotPopupView ( ContainerNode rootNode, IHierarchicContentManager contentManager ) : base ( rootNode, contentManager )
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder> ( "popup_states" );
            _creditsFlyStates = rootNode.FindByIdAndVerify<IControlComponentHolder> ( "credit" );

            RewardsComponent = new RewardsComponent ( rootNode.FindByIdAndVerify<AbstractNode> ( "rewards_cont" ) );
        }

        public Task HideAsync ( )
        {
            return _popupStates.ToStateAsync ( "hide" );
        }

        public Task ShowAsync ( )
        {
            return _popupStates.ToStateAsync ( "show" );
        }

        protected override void OnShowed ( )
        {
            base.OnShowed ( );

            // The sequence runs on the popup states' frame pulse. With flying off, the empty
            // action lets DoClose run without waiting on any animation.
            new Sequence (
                ShowCreditsFlying ? _creditsFlyStates.ChangeStateAndWait ( "fly" ) : Actions.EmptyAction.Instance,
                new FuncAction ( () => DoClose ( Unit.Nothing ) )
                ).StartAction ( _popupStates.FramePulse );
        }
    }
}
