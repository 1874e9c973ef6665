/*
 * Base class for Blast popups that close themselves when their popup_states node raises
 * close_requested. The handler calls DoClose with Unit.Nothing, so the scene's states can end the
 * popup without a button.
 */
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using Monosyne.Events;

namespace BB.Features.Blast.Common.Minigame.Popups.Views.Common
{
  internal abstract class AutoClosableBlastPopupViewBase : BlastHidablePopupViewBase
  {
    protected AutoClosableBlastPopupViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager)
      : base(rootNode, contentManager) =>
      _rootNode.FindByIdAndVerify<ContainerNode>("popup_states").AddEventHandler("close_requested",
        (Event _) => DoClose(Unit.Nothing));
  }
}
