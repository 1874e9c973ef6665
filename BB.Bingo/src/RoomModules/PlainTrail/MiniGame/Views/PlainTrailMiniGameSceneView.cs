/*
 * Hosts the mini-game screen. The base view receives the root wrapped in a node that depends on
 * the aspect ratio, while this class looks up its own nodes on the unwrapped root. Level content
 * views are added to and removed from the "tier_ph" container, and the level is shown or hidden
 * through the "minigame_screen" states.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Features.Common.Extension;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame.Views
{
	internal class PlainTrailMiniGameSceneView : BingoMiniGameViewBase, IPlainTrailMiniGameSceneView
	{
		private readonly IControlComponentHolder _sceneStates;
		private readonly ContainerNode _contentContainerNode;

		public PlainTrailMiniGameSceneView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(
			MiniGameUtils.WrapByStateDependsOnAspectRatioNode(rootNode, "minigame", "minigame_screen", true), contentManager)
		{
			_sceneStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("minigame_screen");
			_contentContainerNode = rootNode.FindByIdAndVerify<ContainerNode>("tier_ph");
			WinPopupRewardsComponent = rootNode.FindAndWrapWithRewardsComponent("pop_up");
		}

		public IRewardsComponent WinPopupRewardsComponent { get; }

		public override Task ShowAnimatedAsync()
		{
			// Completes immediately with no animation; level transitions run through
			// ShowLevelAsync and HideLevelAsync.
			return Task.CompletedTask;
		}

		public override Task HideAnimatedAsync()
		{
			return Task.CompletedTask;
		}

		public Task HideLevelAsync()
		{
			return _sceneStates.ToStateAsync("hide");
		}

		public Task ShowLevelAsync()
		{
			return _sceneStates.ToStateAsync("show");
		}

		public void AddContent(IPlainTrailMiniGameContentView contentView)
		{
			_contentContainerNode.AddChild(contentView);
		}

		public void RemoveContent(IPlainTrailMiniGameContentView contentView)
		{
			_contentContainerNode.RemoveChild(contentView);
		}
	}
}
