/*
 * Shows the Blast progress pass popup. It builds its progress pass component through the supplied
 * factory, adds a countdown timer and progress bar scaling, and makes the close button close the
 * popup. ShowAsync and HideAsync play the open and close states of the popup node.
 */
using BB.Features.Shared.Components.ProgressPassComponent.Application.Views;
using BB.Features.Shared.Components.ProgressPassComponent.UI;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Utils;

namespace BB.Features.Blast.Common.Minigame.ProgressPass
{
  internal class BlastProgressPassPopupView : PopupViewBase<Unit>, IProgressPassPopupView
  {
    private readonly IControlComponentHolder _popupStates;

    public BlastProgressPassPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager,
      Func<ContainerNode, IProgressPassComponent> progressPassComponentFactory) : base(rootNode, contentManager)
    {
      _popupStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
      ProgressPassComponent = progressPassComponentFactory(rootNode);
      TimerComponent = new TimerCountdownComponent(rootNode);
      // The timer is registered as owned by the popup; the factory-made progress pass component is
      // not registered this way.
      AddOwnership(TimerComponent);

      // The scaling is applied through the external scale_pbar node.
      MiniGameUtils.AddProgressBarScale(rootNode, scaleExternalNodeId: "scale_pbar");

      HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_close"));
    }

    public IProgressPassComponent ProgressPassComponent { get; }
    public ITimerCountdownComponent TimerComponent { get; }

    public Task ShowAsync() => _popupStates.ToStateAsync("open");

    public Task HideAsync() => _popupStates.ToStateAsync("close");
  }
}
