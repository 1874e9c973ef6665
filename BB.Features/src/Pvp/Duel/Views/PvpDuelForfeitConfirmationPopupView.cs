/*
 * Drives the popup that asks the player to confirm forfeiting a duel. The yes and no buttons close
 * it with Confirm or Cancel, and the back button counts as Cancel. Showing and hiding switch the
 * forfeit_popup node's states and return tasks that callers can await.
 */
using System.Threading.Tasks;
using BB.Utils;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Controllers;
using BB.Features.Pvp.Duel.Layout;
using BB.Features.Pvp.Duel.Views;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.Components;

namespace BB.Features.Pvp.Duel.Views
{
  public class PvpDuelForfeitConfirmationPopupView : PopupViewBase<PvpForfeitPopupConfirmationResult>, IPvpDuelForfeitConfirmationPopupView
  {
    private readonly IControlComponentHolder _popupStates;

    public PvpDuelForfeitConfirmationPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
    {
      _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("forfeit_popup");
      // HandleCloseButton ties each button to the result the popup closes with.
      HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("yes_btn"), PvpForfeitPopupConfirmationResult.Confirm);
      HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("no_btn"), PvpForfeitPopupConfirmationResult.Cancel);
    }

    public  Task ShowAsync()
    {
      return _popupStates.ToStateAsync("show");
    }

    public  Task HideAsync()
    {
      return _popupStates.ToStateAsync("hide");
    }

    /// <summary>
    /// Back closes with Cancel and reports itself handled, so the forfeit is never confirmed by
    /// back alone.
    /// </summary>
    protected override CancelResult OnBackButton()
    {
      DoClose(PvpForfeitPopupConfirmationResult.Cancel);
      return  CancelResult.BackButtonProcessedByView;
    }

  }
}
