/*
 * Binds the progress-pass map popup. The constructor builds its ProgressPassComponent through an
 * injected factory and adds a countdown timer, the progress-bar scale and close-button handling.
 * ShowAsync and HideAsync move the "popup" state holder to "open" or "close", and each returned
 * task completes when that transition finishes.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Services;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Views;
using BB.Features.Shared.Components.ProgressPassComponent.UI;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using System;
using System.Threading.Tasks;

namespace BB.Features.PickCrab.Lobby.RewardsMap.Views
{
    internal class PickCrabProgressPassPopupView : PopupViewBase<Unit>, IProgressPassPopupView
    {
        private readonly IControlComponentHolder _popupStates;

        public PickCrabProgressPassPopupView(ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            Func<ContainerNode, IProgressPassComponent> progressMapComponentFactory)
            : base(rootNode, contentManager)
        {
            _popupStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
            // The map component is built by the injected factory from the root node, so this view
            // does not depend on one concrete map type.
            ProgressPassComponent = progressMapComponentFactory.Invoke(rootNode);
            TimerComponent = new TimerCountdownComponent(rootNode, null);
            // The timer is registered with the base view through AddOwnership, which the lobby
            // popup view does not do for its own timer.
            AddOwnership(TimerComponent);
            rootNode.AddProgressBarScale();
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_close"));
        }

        public IProgressPassComponent ProgressPassComponent { get; }

        public ITimerCountdownComponent TimerComponent { get; }

        public Task ShowAsync() => _popupStates.ToStateAsync("open");

        public Task HideAsync() => _popupStates.ToStateAsync("close");
    }
}
