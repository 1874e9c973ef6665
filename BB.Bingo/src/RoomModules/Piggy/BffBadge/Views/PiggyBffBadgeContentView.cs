/*
 * Badge content for the piggy tooltip, driven by the "badge_asset" state holder. ShowAsync moves
 * it to "default_badge" and completes with that transition. FadeOut switches to "fade_out" without
 * waiting, and SetData does nothing unless a derived view overrides it.
 */
using BB.Assets;
using BB.Features.Models.Piggy;
using BB.Features.Piggy.Common.Views;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Piggy.BffBadge.Views
{
  internal class PiggyBffBadgeContentView : UiControl, IPiggyBffBadgeContentView
  {
    private readonly Monosyne.Scene.Components.IControlComponentHolder _assetControl;

    public PiggyBffBadgeContentView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
    {
      _assetControl = rootNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>("badge_asset");
    }

    public Task ShowAsync() => _assetControl.ToStateAsync("default_badge");

    public void FadeOut() => _assetControl.ToState("fade_out");

    public virtual void SetData(PiggyInfoModel data)
    {
    }
  }
}
