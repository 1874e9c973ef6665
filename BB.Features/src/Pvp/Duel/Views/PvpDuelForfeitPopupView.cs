/*
 * Drives the popup shown when the opponent forfeits. It carries no choice, closing with Unit from
 * either the claim button or the back button. Showing and hiding switch the opponent_forfeit_popup
 * node's states and return awaitable tasks.
 */
using System.Threading.Tasks;
using BB.Utils;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Controllers;
using BB.Features.Pvp.Duel.Layout;
using BB.Features.Pvp.Duel.Views;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.Components;

namespace BB.Features.Pvp.Duel.Views
{
  public class PvpDuelForfeitPopupView : PopupViewBase<Unit>, IPvpDuelForfeitPopupView
  {
    private readonly IControlComponentHolder _popupStates;

    public PvpDuelForfeitPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
    {
      _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("opponent_forfeit_popup");
      HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("claim_btn"));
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
    /// Back closes like claim and reports itself handled by this view.
    /// </summary>
    protected override CancelResult OnBackButton()
    {
      DoClose(Unit.Nothing);
      return  CancelResult.BackButtonProcessedByView;
    }
  }
}
