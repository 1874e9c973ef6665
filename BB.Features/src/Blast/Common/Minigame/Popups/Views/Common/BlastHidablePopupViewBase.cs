/*
 * Base class for Blast popups with their own hide animation. HideAsync switches popup_states to
 * hide, and BlastPopupShowingBehavior runs it as a part of hiding. The constructor makes every
 * such popup ignore the back button.
 */
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.Blast.Common.Minigame.Popups.Views.Common
{
  internal abstract class BlastHidablePopupViewBase : Popup<Unit>, IBlastHidablePopupView
  {
    protected readonly IControlComponentHolder PopupStates;

    protected BlastHidablePopupViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager)
      : base(rootNode, contentManager)
    {
      PopupStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");

      IgnoreBackButton();
    }

    public virtual Task HideAsync() => PopupStates.ToStateAsync("hide");
  }
}
