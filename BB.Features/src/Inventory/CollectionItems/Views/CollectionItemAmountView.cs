/*
 * Drives a standalone amount badge: the number's text, a show or empty state, a cyan background
 * state and an awaitable "show_anim" transition. The three nodes are found by id under the root
 * when the view is built.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Inventory.CollectionItems.Views
{
    internal class CollectionItemAmountView : UiControl, ICollectionItemAmountView
    {
        private readonly IControlComponentHolder _viewStates;
        private readonly IControlComponentHolder _backgroundStates;
        private readonly AbstractTextRendererNode _amountText;

        public CollectionItemAmountView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _viewStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("amount_cont");
            _backgroundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bg");
            _amountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("text_colletions_amount");
        }

        /// <summary>
        /// Zero or negative amounts leave the previous text in place; use SetViewState to hide the
        /// badge in that case.
        /// </summary>
        public void SetAmount(int amount)
        {
            if (amount > 0)
            {
                _amountText.SetText(amount.ToString());
            }
        }

        public void SetViewState(bool isAmountVisible)
        {
            _viewStates.ToState(isAmountVisible ? "show" : "empty");
        }

        /// <summary>
        /// Only switches the background state to "cyan"; nothing here resets it to another colour.
        /// </summary>
        public void ShowHardToGet()
        {
            _backgroundStates.ToState("cyan");
        }

        /// <summary>
        /// The returned task comes from the state transition and takes the caller's cancellation
        /// token.
        /// </summary>
        public Task ShowAmountAnimationAsync(CancellationToken token)
        {
            return _viewStates.ToStateAsync("show_anim", token);
        }
    }
}
