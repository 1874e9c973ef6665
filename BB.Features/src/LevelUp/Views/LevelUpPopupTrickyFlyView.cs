/*
 * Flies an item like the simple view but picks the holder state by fly order: even orders play
 * "startH" and odd ones "startV". The move lasts as long as the chosen state.
 */
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using Monosyne.Utils;

namespace BB.Features.LevelUp.Views
{
	internal class LevelUpPopupTrickyFlyView : LevelUpPopupFlyViewBase, ILevelUpPopupTrickyFlyView
	{
		public LevelUpPopupTrickyFlyView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
		}
		
		protected override void SetupInternal(int flyOrder)
		{
			// Orders 0 and 2 give startH, and 1 and 3 give startV. A negative odd order gives -1
			// here, so it also counts as odd. The flag is stored before base setup runs.
			_isEven = flyOrder % 2 == 0;
			base.SetupInternal(flyOrder);
		}
		
		protected override Task FlyInternalAsync(AbstractNode flyTo, AbstractNode flyFrom)
		{
			var state = _isEven ? "startH" : "startV";
			
			var duration = ItemHolder.FindStateDuration(state);
			return Task.WhenAll(
				Content.GetMoveAction(flyTo, duration, flyFrom).StartActionAsync(Content.GetFramePulse()),
				ItemHolder.ToStateAsync(state));
		}
		
		private bool _isEven;
	}
}
