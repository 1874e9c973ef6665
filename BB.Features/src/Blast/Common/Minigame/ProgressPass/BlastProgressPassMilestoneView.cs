/*
 * A Blast milestone view that reuses the shared progress pass milestone view unchanged and adds
 * only the Blast milestone interface.
 */
using BB.Features.Shared.Components.ProgressPassComponent.UI.Views;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Blast.Common.Minigame.ProgressPass
{
  internal class BlastProgressPassMilestoneView : ProgressPassMilestoneView, IBlastProgressPassMilestoneView
  {
    public BlastProgressPassMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
    {
    }
  }
}
