/*
 * Wraps the mini-game's content scene node. The constructor builds the tier, progress bar,
 * character, grand rewards, bingo counter and finish components from the same root. It also caches
 * the right screen point and the "content" progress bar. Callers drive the scene through those
 * components, read positions for placement, and set overall progress through SetContentProgress.
 */
using BB.Assets;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame.Views
{
	internal class PlainTrailMiniGameContentView : UiControl, IPlainTrailMiniGameContentView
	{
		private readonly AbstractNode _rightScreenNode;
		private readonly ProgressBarNode _contentProgressNode;

		public PlainTrailMiniGameContentView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			TierComponent = new PlainTrailMiniGameTierComponent(rootNode);
			ProgressBarComponent = new PlainTrailMiniGameProgressBarComponent(rootNode);
			CharacterComponent = new PlainTrailMiniGameCharacterComponent(rootNode);
			GrandRewardsComponent = new PlainTrailMiniGameGrandRewardsComponent(rootNode);
			BingoCounterComponent = new PlainTrailMiniGameBingoCounterComponent(rootNode);
			FinishComponent = new PlainTrailMiniGameFinishComponent(rootNode);
			_rightScreenNode = rootNode.FindByIdAndVerify<AbstractNode>("right_screen_point");
			_contentProgressNode = rootNode.FindByIdAndVerify<ProgressBarNode>("content");
			// Exposes the content progress bar's own frame pulse rather than a separate one.
			FramePulse = _contentProgressNode.FramePulse;
		}

		public IPlainTrailMiniGameTierComponent TierComponent { get; }

		public IPlainTrailMiniGameProgressBarComponent ProgressBarComponent { get; }

		public IPlainTrailMiniGameCharacterComponent CharacterComponent { get; }

		public IPlainTrailMiniGameGrandRewardsComponent GrandRewardsComponent { get; }

		public IPlainTrailMiniGameBingoCounterComponent BingoCounterComponent { get; }

		public IPlainTrailMiniGameFinishComponent FinishComponent { get; }

		/// <summary>
		/// Maps the node's local origin through its own transform, which already includes the
		/// node's position.
		/// </summary>
		public Vector2D RightScreenSideWorldPosition
		{
			get { return _rightScreenNode.CalculateLocalToWorld(new Vector2D(0f, 0f)); }
		}

		public IFramePulse FramePulse { get; }

		public void SetContentProgress(float value)
		{
			// Sets the value of the "content" progress bar; the tier and finish components also
			// search for their nodes under this same id.
			_contentProgressNode.Numeric.Value = value;
		}
	}
}
