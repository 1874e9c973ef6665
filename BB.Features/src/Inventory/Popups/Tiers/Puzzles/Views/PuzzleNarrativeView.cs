/*
 * Wraps a loaded narrative root node as a UI control with no behavior of its own, so it can be
 * created by interface type and placed in the popup.
 */
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Inventory.Popups.Tiers.Puzzles.Views
{
	public class PuzzleNarrativeView : UiControl, IPuzzleNarrativeView
	{
		public PuzzleNarrativeView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
		}
	}
}
