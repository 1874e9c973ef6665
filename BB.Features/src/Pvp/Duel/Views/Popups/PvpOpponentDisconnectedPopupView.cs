/*
 * Drives the popup shown when the opponent disconnects. The constructor finds the node that holds
 * the popup's show and hide states and sets the ok button as the close control. ShowAsync and
 * HideAsync switch that node between those two states.
 */
using System.Threading.Tasks;
using BB.Utils;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Controllers;
using BB.Features.Pvp.Duel.Views.Popups;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.Components;

namespace BB.Features.Pvp.Duel.Views.Popups
{
  /// <summary>
  /// Popup shown when the opponent disconnects; the ok button closes it with no result.
  /// </summary>
  public class PvpOpponentDisconnectedPopupView : PopupViewBase<Unit>, IPvpOpponentDisconnectedPopupView
  {
    private readonly IControlComponentHolder _popupStates;

    public PvpOpponentDisconnectedPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
    {
      _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("opponent_disconnected_popup");
      HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("ok_btn"));
    }

    public  Task ShowAsync()
    {
      // The state change's task is returned directly instead of awaited, so the caller decides
      // whether to wait for it.
      return _popupStates.ToStateAsync("show");
    }

    public  Task HideAsync()
    {
      return _popupStates.ToStateAsync("hide");
    }
  }
}
