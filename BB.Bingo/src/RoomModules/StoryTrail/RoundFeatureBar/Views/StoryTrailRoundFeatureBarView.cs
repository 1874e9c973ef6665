/*
 * Shows the round feature bar: a counter text, a target node whose world position is exposed for
 * fly animations, and a box with per-mode completion states.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Utils.TransformInteractions;
using ContentSystem.Scenes;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.Context;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.StoryTrail.RoundFeatureBar.Views
{
	internal class StoryTrailRoundFeatureBarView : UiControl, IStoryTrailRoundFeatureBarView
	{
		private readonly AbstractTextRendererNode _counterTextNode;
		private readonly AbstractNode _flyTargetNode;
		private readonly IControlComponentHolder _boxStates;

		public StoryTrailRoundFeatureBarView([NotNull] ContainerNode rootNode, [NotNull] IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_counterTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("amount_tf");
			_flyTargetNode = rootNode.FindByIdAndVerify<AbstractNode>("target_ph");
			_boxStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("box");
		}

		public void ChangeCount(int count)
		{
			// Formats the count with an x prefix, so 3 displays as "x 3".
			_counterTextNode.SetText($"x {count}");
		}

		public Vector2D GetFlyTargetWorldPosition()
		{
			// Returns the world-space position, so callers can aim at the target regardless of its
			// parent hierarchy.
			return _flyTargetNode.TransformModel.WorldTransform.Position;
		}

		public Task ShowCompletedStateAsync(int modeIndex, CancellationToken token)
		{
			// Jumps to the empty state at once, then animates the hit state for the mode, so the
			// hit animation always starts from empty. For example, modeIndex 1 plays hit_1.
			_boxStates.ToState("empty");
			return _boxStates.ToStateAsync($"hit_{modeIndex}", token);
		}
	}
}
