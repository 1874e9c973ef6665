/*
 * Base for album page navigation. It finds the main animation container, its state holder and the
 * placeholder that holds the current page, and tracks that page in View. Subclasses decide how
 * pages are swapped.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Albums.Common.Layout.Infra;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;

// ReSharper disable once CheckNamespace
namespace BB.Features.Albums.Common.Layout.Views.Components
{
	internal abstract class NavigationComponentBase : INavigationComponent
	{
		protected readonly AbstractNode RootNode;
		protected readonly AbstractNode AnimationNode;
		protected readonly IControlComponentHolder AnimationHolder;
		protected readonly ContainerNode AnimationPlaceholder;
		protected IAlbumPageView View;

		protected NavigationComponentBase(AbstractNode rootNode)
		{
			RootNode = rootNode;
			AnimationNode = rootNode.FindById<AbstractNode>("animation_container");
			AnimationHolder = AnimationNode.FindById<IControlComponentHolder>("animation_container");
			AnimationPlaceholder = AnimationNode.FindById<ContainerNode>("placeholder");
		}

		/// <summary>
		/// Needs a page set first, because View is used once the show_preloader state finishes.
		/// </summary>
		public async Task PlayOpenAnimationAsync()
		{
			await AnimationHolder.ToStateAsync("show_preloader");
			View.RaiseAppeared();
		}

		public Task PlayCloseAnimationAsync()
		{
			return AnimationHolder.ToStateAsync("close");
		}

		public IDisposable SetPage(IAlbumPageView view)
		{
			AnimationPlaceholder.AddChild(view);
			View = view;

			// Removes whatever page is current at dispose time, which after a swap is the newer
			// page, and then clears View.
			return new DisposableSource(() =>
			{
				AnimationPlaceholder.RemoveChild(View);
				View = null;
			});
		}

		public abstract Task SwapPagesAsync(IAlbumPageView newView, NavigationDirection direction);
	}
}
