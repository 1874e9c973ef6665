/*
 * Flies an item from one node to another while the item holder plays its "start" state. The move
 * lasts as long as that state, so both run together, and the returned task completes once both the
 * move and the state change have finished.
 */
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.MonosyneExt;

namespace BB.Features.LevelUp.Views
{
	internal class LevelUpPopupSimpleFlyView : LevelUpPopupFlyViewBase, ILevelUpPopupSimpleFlyView
	{
		public LevelUpPopupSimpleFlyView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
		}

		protected override Task FlyInternalAsync(AbstractNode flyTo, AbstractNode flyFrom)
		{
			var duration = ItemHolder.FindStateDuration("start");
			return Task.WhenAll(
				Content.GetMoveAction(flyTo, duration, flyFrom).StartActionAsync(Content.GetFramePulse()),
				ItemHolder.ToStateAsync("start"));
		}
	}
}
