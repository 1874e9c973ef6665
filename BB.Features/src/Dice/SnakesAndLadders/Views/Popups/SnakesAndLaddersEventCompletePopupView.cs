/*
 * Event-complete popup built on Popup<Unit>. At construction it finds its state holder, wraps the
 * "event_rewards_ph" node as a rewards component and wires "btn_collect" as the close button.
 * HideAsync plays the "hide" state and returns a task callers can await.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Dice.SnakesAndLadders.Views.Popups
{
    internal class SnakesAndLaddersEventCompletePopupView : Popup<Unit>, ISnakesAndLaddersEventCompletePopupView
    {
        private readonly IControlComponentHolder _popupStates;
        
        public SnakesAndLaddersEventCompletePopupView(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindById<IControlComponentHolder>("event_complete");
            // The rewards component is created once here and exposed through the read-only
            // RewardsComponent property.
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("event_rewards_ph");

            // The collect button is handed to the base as the close button.
            HandleCloseButton(rootNode.FindById<AbstractButtonNode>("btn_collect"));
        }
        
        #region SnakesAndLaddersEventCompletePopupView

        /// <summary>
        /// The returned task finishes when the "hide" state transition completes.
        /// </summary>
        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }

        public IRewardsComponent RewardsComponent { get; }

        #endregion //SnakesAndLaddersEventCompletePopupView
    }
}
