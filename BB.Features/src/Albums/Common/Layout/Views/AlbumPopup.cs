/*
 * Album popup view. It hosts album pages through a navigation component built from its root node
 * and passes open, close and swap animations on to it. Music fades through the states of the
 * preloader control. The page registration from SetPage is released when the popup is disposed.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.Albums.Common.Layout.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

// ReSharper disable once CheckNamespace
namespace BB.Features.Albums.Common.Layout.Views
{
	internal class AlbumPopup : Popup<Unit>, IAlbumPopup
	{
		private readonly INavigationComponent _navigationComponent;
		private readonly Monosyne.Scene.Components.IControlComponentHolder _preloaderControl;
		private IDisposable _setPageDisposable;

		public AlbumPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, Func<AbstractNode, INavigationComponent> navigationComponentFactory) : base(rootNode, contentManager)
		{
			_navigationComponent = navigationComponentFactory(rootNode);
			_preloaderControl = rootNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>("preloader");
		}

		public void ChangeBackButtonBehaviour(bool backNavigationEnabled)
		{
			if (backNavigationEnabled)
			{
				HandleBackButton();
			}
			else
			{
				IgnoreBackButton();
			}
		}

		public void SetPage(IAlbumPageView view)
		{
			// Only the latest registration is kept. A second call replaces the earlier one, and
			// only the kept one is disposed.
			_setPageDisposable = _navigationComponent.SetPage(view);
		}

		public Task SwapPagesAsync(IAlbumPageView newView, NavigationDirection direction)
		{
			return _navigationComponent.SwapPagesAsync(newView, direction);
		}

		public Task PlayOpenAnimationAsync()
		{
		    return _navigationComponent.PlayOpenAnimationAsync();
		}

		public Task PlayCloseAnimationAsync()
		{
		    return _navigationComponent.PlayCloseAnimationAsync();
		}

		public void MuteMusic()
		{
			StateUtils.ToState(_preloaderControl, "music_fade_out");
		}

		public void UnmuteMusic()
		{
			StateUtils.ToState(_preloaderControl, "music_fade_in");
		}

		protected override void OnDispose()
		{
			// Removes the current page before the base disposes. DisposeIfNotNull covers a popup
			// whose SetPage was never called.
			_setPageDisposable.DisposeIfNotNull();
			base.OnDispose();
		}
	}
}
