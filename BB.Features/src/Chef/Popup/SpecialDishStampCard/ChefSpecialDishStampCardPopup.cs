/*
 * View for the special dish stamp card popup. Showing and hiding run as transitions of the
 * "popup_states" control component to its "show" and "hide" states. The close and special buttons
 * are forwarded as plain events for a controller to handle.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.SpecialDishStampCard
{
    internal class ChefSpecialDishStampCardPopup : PopupViewBase<Unit>, IChefSpecialDishStampCardPopup
    {
        private readonly IControlComponentHolder _popupStates;

        /// <summary>
        /// Events start with an empty delegate, so the button handlers can raise them without a
        /// null check.
        /// </summary>
        public event Action CloseButtonClicked = delegate { };
        public event Action VideoButtonClicked = delegate { };

        public ChefSpecialDishStampCardPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");

            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_close").Clicked += () => CloseButtonClicked();
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_special").Clicked += () => VideoButtonClicked();
            IgnoreBackButton();
        }

        public System.Threading.Tasks.Task ShowAsync()
        {
            return _popupStates.ToStateAsync("show");
        }

        public System.Threading.Tasks.Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }

        /// <summary>
        /// Sets Content.BlockEvents for as long as the returned handle lives; disposing the handle
        /// sets the flag back to false.
        /// </summary>
        public IDisposable BlockEvents()
        {
            Content.BlockEvents = true;
            return new DisposableSource(() => Content.BlockEvents = false);
        }
    }
}
