/*
 * Popup shown when the event is completed again, built on ShareablePopupView. It finds its
 * "recomplete" state holder, wires "btn_collect_recomplete" as the close button and hides by
 * playing that holder's "hide" state. Unlike the event-complete popup, it has no rewards
 * component.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Dice.SnakesAndLadders.Views.Popups
{
    internal class SnakesAndLaddersEventRecompletePopupView : ShareablePopupView, ISnakesAndLaddersEventRecompletePopupView
    {
        private readonly IControlComponentHolder _popupStates;
        
        public SnakesAndLaddersEventRecompletePopupView(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Resolved once at construction and reused by HideAsync.
            _popupStates = rootNode.FindById<IControlComponentHolder>("recomplete");

            // The collect button is handed to the base as the close button.
            HandleCloseButton(rootNode.FindById<AbstractButtonNode>("btn_collect_recomplete"));
        }
        
        #region SnakesAndLaddersEventRecompletePopupView

        /// <summary>
        /// Returns the transition's task so callers can await the end of the hide animation.
        /// </summary>
        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }

        #endregion //SnakesAndLaddersEventRecompletePopupView
    }
}
