/*
 * Hosts the craft progress-pass popup. It builds the pass map through an injected factory that is
 * given the root node, adds a countdown timer on the same node, and exposes both to the code that
 * presents the popup. ShowAsync and HideAsync drive the "popup" state holder to "open" and "close"
 * and return tasks that finish with those transitions.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Views;
using BB.Features.Shared.Components.ProgressPassComponent.UI;
using BB.Features.Utils;
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Craft.MiniGame.RewardsMap.Views
{
    internal class CraftProgressPassPopupView : PopupViewBase<Unit>, IProgressPassPopupView
    {
        public ITimerCountdownComponent TimerComponent { get; }
        public IProgressPassComponent ProgressPassComponent { get; }
        
        private readonly IControlComponentHolder _popupStates;
        
        public CraftProgressPassPopupView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            Func<ContainerNode, IProgressPassComponent> progressMapComponentFactory)
            : base(rootNode, contentManager)
        {
            _popupStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
            // The factory decides the concrete progress-map component; this view only passes its
            // root node and keeps the result.
            ProgressPassComponent = progressMapComponentFactory(rootNode);

            TimerComponent = new TimerCountdownComponent(rootNode);
            // The timer is registered with the view through AddOwnership as well as being exposed
            // as a property.
            AddOwnership(TimerComponent);
            rootNode.AddProgressBarScale(null, null, "scale_pbar");
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_close"));
        }

        public Task ShowAsync() 
            => _popupStates.ToStateAsync("open");

        public Task HideAsync()
            => _popupStates.ToStateAsync("close");
    }
}
