/*
 * Swaps album pages by animating the main container and a second container together. The direction
 * decides which container plays appear and which plays disappear. The new page waits in the second
 * container and moves into the main placeholder after both animations finish.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Albums.Common.Layout.Infra;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

// ReSharper disable once CheckNamespace
namespace BB.Features.Albums.Common.Layout.Views.Components
{
	internal class PagingNavigationComponent : NavigationComponentBase
	{
		private readonly AbstractNode _tmpAnimationNode;
		private readonly Monosyne.Scene.Components.IControlComponentHolder _tmpAnimationHolder;
		private readonly ContainerNode _tmpAnimationContainer;

		public PagingNavigationComponent(AbstractNode rootNode) : base(rootNode)
		{
			_tmpAnimationNode = RootNode.FindById<AbstractNode>("animation_container_1");
			_tmpAnimationHolder = _tmpAnimationNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>("animation_container_1");
			_tmpAnimationContainer = _tmpAnimationNode.FindById<ContainerNode>("placeholder");
		}

		public override Task SwapPagesAsync(IAlbumPageView newView, NavigationDirection direction)
		{
			switch (direction)
			{
				case NavigationDirection.Forward:
				{
					// Example: with the second node at draw order 3 and the main node at 2, the
					// main node is drawn at 4 during the animation and set back to 2 afterwards.
					return SwapPagesInternalAsync(newView, "appear", "disappear", _tmpAnimationNode.DrawOrder + 1, AnimationNode.DrawOrder);
				}
				case NavigationDirection.Back:
				{
					// Going back leaves the main node's draw order unchanged.
					return SwapPagesInternalAsync(newView, "disappear", "appear", AnimationNode.DrawOrder, AnimationNode.DrawOrder);
				}
				default: 
					// Thrown before any node is touched.
					throw new ArgumentOutOfRangeException("direction", direction, null);
			}
		}

		private async Task SwapPagesInternalAsync(IAlbumPageView newView, string tmpParam, string param, int beforeDrawOrder, int afterDrawOrder)
		{
			_tmpAnimationContainer.AddChild(newView);
			AnimationNode.DrawOrder = beforeDrawOrder;
			var tmpTask = _tmpAnimationHolder.ToStateAsync(tmpParam);
			var task = AnimationHolder.ToStateAsync(param);
			// Unlike FadingNavigationComponent, the page is raised as appeared only after both
			// animations end.
			await Task.WhenAll(tmpTask, task);

			newView.RaiseAppeared();

			AnimationNode.DrawOrder = afterDrawOrder;

			AnimationPlaceholder.RemoveChild(View);
			_tmpAnimationContainer.RemoveChild(newView);

			AnimationPlaceholder.AddChild(newView);
			View = newView;

			AnimationHolder.ToState("static");
			_tmpAnimationHolder.ToState("hidden");
		}
	}
}
