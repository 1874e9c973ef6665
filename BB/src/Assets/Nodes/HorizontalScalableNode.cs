/*
 * Container that scales itself uniformly so its bounding width matches the current projection
 * width; e.g. a 960-wide rectangle under a 1440-wide projection gets scale 1.5. Scale is
 * recomputed at construction, on each display-mode change and when a component is added, and the
 * display-mode handler is detached on dispose.
 */
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Platform;
using Monosyne.Scene.V3;

namespace BB.Assets.Nodes
{
	public class HorizontalScalableNode : ContainerNode
	{
		public HorizontalScalableNode(Game game) : base(game)
		{
			OnDisplayModeChange(game.GameView.CurrentDisplayMode);

			game.GameView.DisplayModeChange += OnDisplayModeChange;
			ComponentAdded += OnNodeAdded;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) Game.GameView.DisplayModeChange -= OnDisplayModeChange;

			base.Dispose(disposing);
		}

		private void OnNodeAdded(AbstractNode abstractNode)
		{
			CalculateScale();
		}

		private void OnDisplayModeChange(DisplayMode displayMode)
		{
			CalculateScale();
		}

		private void CalculateScale()
		{
			var scale = Game.GetCurrentProjection().Width / BoundingRect.Width;
			TransformModel.Scale = new Vector2D(scale, scale);
		}
	}
}
