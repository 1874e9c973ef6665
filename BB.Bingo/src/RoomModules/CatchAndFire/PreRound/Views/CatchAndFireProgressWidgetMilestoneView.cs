/*
 * A milestone marker on the progress path, built as a UI control whose one action switches its
 * "milestone" state holder to "open".
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
  internal class CatchAndFireProgressWidgetMilestoneView : UiControl, ICatchAndFireProgressWidgetMilestoneView, IContentView
  {
    private readonly IControlComponentHolder _milestoneStates;

    public CatchAndFireProgressWidgetMilestoneView(
      ContainerNode rootNode,
      IHierarchicContentManager contentManager)
      : base(rootNode, contentManager)
    {
      this._milestoneStates = rootNode.FindById<IControlComponentHolder>("milestone");
    }

    public void SetCollectedState() => this._milestoneStates.ToState("open");
  }
}
