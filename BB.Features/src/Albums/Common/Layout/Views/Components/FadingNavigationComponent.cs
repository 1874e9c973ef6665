/*
 * Swaps album pages with a cross-fade between the main animation container and a second one named
 * animation_container_1. The direction argument is not used.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Albums.Common.Layout.Infra;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Scene.V3;

// ReSharper disable once CheckNamespace
namespace BB.Features.Albums.Common.Layout.Views.Components
{
	internal class FadingNavigationComponent : NavigationComponentBase
	{
		private readonly Monosyne.Scene.Components.IControlComponentHolder _tmpAnimationHolder;
		private readonly ContainerNode _tmpAnimationContainer;

		public FadingNavigationComponent(AbstractNode rootNode) : base(rootNode)
		{
			var tmpAnimationNode = RootNode.FindById<AbstractNode>("animation_container_1");
			_tmpAnimationHolder = tmpAnimationNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>("animation_container_1");
			_tmpAnimationContainer = tmpAnimationNode.FindById<ContainerNode>("placeholder");
		}

		public override async Task SwapPagesAsync(IAlbumPageView newView, NavigationDirection direction)
		{
			_tmpAnimationContainer.AddChild(newView);
			var appearTask = _tmpAnimationHolder.ToStateAsync("appear");
			var disappearTask = AnimationHolder.ToStateAsync("disappear");

			// The new page is told it appeared as soon as its own animation ends, possibly while
			// the old page is still fading out.
			await appearTask;

			newView.RaiseAppeared();

			await disappearTask;

			// The new page then replaces the old one in the main placeholder. Both holders are
			// reset so the next swap starts from the same states.
			AnimationPlaceholder.RemoveChild(View);
			_tmpAnimationContainer.RemoveChild(newView);

			AnimationPlaceholder.AddChild(newView);
			View = newView;

			AnimationHolder.ToState("static");
			_tmpAnimationHolder.ToState("hidden");

			return;
		}
	}
}
