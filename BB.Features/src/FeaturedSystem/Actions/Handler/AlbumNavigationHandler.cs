/*
 * Turns album game links into a deferred open-album command. The destination is parsed into an
 * album id and a NavigationState, and the command is returned only if the id is a defined AlbumId
 * and the album status allows opening. Otherwise the caller gets the close result.
 */
using BB.Controllers;
using BB.Features.Albums;
using BB.Features.Albums.Common;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Status;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Utils;
using XLog;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
	public class AlbumNavigationHandler : IAlbumNavigationHandler
	{
		private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(AlbumNavigationHandler));

		private readonly IOpenAlbumCommand _openAlbumCommand;
		private readonly IAlbumFacade _albumFacade;

		public AlbumNavigationHandler(IOpenAlbumCommand openAlbumCommand, IAlbumFacade albumFacade)
		{
			_openAlbumCommand = openAlbumCommand;
			_albumFacade = albumFacade;
		}

		public LinkActionHandlingResult NavigateToAlbumPage(ControllerBase controller, GameLinkAction action, IViewContext viewContext = null)
		{
			int albumId = 0;
			NavigationState state = null;
			// Main, crafting and rules links carry a bare album id, e.g. "7". Set page links carry
			// "albumId_setId", so "7_2" gives album 7, set 2. Any other link type, or a
			// destination that fails to parse, leaves state null.
			switch (action.Link)
			{
				case LinkType.AlbumMainPage:
				case LinkType.AlbumCrafting:
				case LinkType.AlbumRules:
					if (!int.TryParse(action.Destination, out albumId))
						break;
					state = GetNavigationStateForLinkType(action.Link);
					break;
				case LinkType.AlbumSetPage:
					if (action.TryParseDestination(out albumId, out int setId))
						state = NavigationState.CreateSet(setId);
					break;
			}
			
			if (state != null &&
				AlbumIdIsSupported(albumId) &&
				CanNavigateToAlbum(albumId))
			{
				// The command runs only when the caller invokes the returned delegate, using the
				// album id, state and view context captured here.
				return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt,
													() => _openAlbumCommand.ExecuteAsync(controller, (AlbumId) albumId, state,
													OpenAlbumSource.Deeplink, viewContext));
			}
			
			
			return LinkActionHandlingResult.CloseResult;
		}

		private static bool AlbumIdIsSupported(int albumId)
		{
			bool supported = System.Enum.IsDefined(typeof(AlbumId), albumId);
			if (!supported)
			{
				Log.Warn($"AlbumId {albumId} is not supported on this version of client");
			}
			
			return supported;
		}

		private static NavigationState GetNavigationStateForLinkType(LinkType linkType)
		{
			switch (linkType)
			{
				case LinkType.AlbumCrafting:
					return NavigationState.Crafting;
				case LinkType.AlbumMainPage:
					return NavigationState.Main;
				case LinkType.AlbumRules:
					return NavigationState.Rules;
				default:
					return NavigationState.Main;
			}
		}

		private bool CanNavigateToAlbum(int albumId)
		{
			// Unknown status is accepted alongside Open and ViewOnly, so a status that is not yet
			// known does not block navigation.
			return _albumFacade.GetStatus(albumId).In(AlbumStatus.Open, AlbumStatus.ViewOnly, AlbumStatus.Unknown);
		}
	}
}
