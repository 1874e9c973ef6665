/*
 * Wraps a scene node as the placeholder button shown while the golden pantry menu is not yet
 * loaded. Clicks on the inner "button" node are forwarded as Clicked, and the "btn_states" holder
 * lets callers wait for the "visible" state to end.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.GoldenPantry.Menu
{
    internal class ChefGoldenPantryLazyMenuButtonView : UiControl, IChefGoldenPantryLazyMenuButtonView
    {
        private readonly IControlComponentHolder _buttonStates;

        public ChefGoldenPantryLazyMenuButtonView(ContainerNode rootNode, 
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            rootNode.FindByIdAndVerify<AbstractButtonNode>("button").Clicked += () => Clicked();

            _buttonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_states");
        }

        /// <summary>
        /// Starts as an empty delegate, so the forwarding lambda can invoke it without a null check
        /// even when nothing has subscribed.
        /// </summary>
        public event Action Clicked = delegate { };

        /// <summary>
        /// Completes when the current "visible" state ends. The lazy controller awaits this under
        /// its spinner before it leaves lazy mode.
        /// </summary>
        public Task WaitForEndShowingAsync() => _buttonStates.WaitForStateAsync("visible", WaitForStateCondition.CurrentStateEnd);
    }
}
