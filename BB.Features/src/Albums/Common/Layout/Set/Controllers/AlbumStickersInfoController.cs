/*
 * Shows a sticker info popup for the stickers of one set, lets the user step through them, and
 * completes with a request, gift or no-action result. OnInitialize must run first: it creates the
 * popup, reads the request and gift expiration dates from the inbox timers, and builds the table
 * model and the circular provider. OnStart then creates two countdowns driven by the popup
 * content's frame pulse, wires the navigation buttons, shows the popup and waits for it to close.
 * The expiration dates are refreshed on every navigation and every countdown stop, and they feed
 * CreateOptions, which decides which actions the popup offers.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Holiday.Layout.Set;
using BB.Features.GiftCenter.InboxTimers;
using BB.Features.Models.Rewards;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using BB.Utils;
using BB.Features.Communication.Gifts.Dto;
using Monosyne;

namespace BB.Features.Albums.Common.Layout.Set.Controllers
{
	internal class AlbumStickersInfoController : ControllerWithResultBase<AlbumStickersInfoControllerResult>
	{
		internal class Parameters
		{
			public readonly Album Album;
			public readonly Models.StickerViewModel[] ViewModels;
			public readonly int SetId;
			public readonly int InitialStickerId;
			public readonly StickerInfoPopupMode PopupMode;
			public readonly Stickers.StickerViewElementsVisualizationConfig ViewConfig;

			public Parameters(Album album, Models.StickerViewModel[] viewModels, int setId, int initialStickerId, StickerInfoPopupMode popupMode, Stickers.StickerViewElementsVisualizationConfig viewConfig)
			{
				Album = album;
				ViewModels = viewModels;
				SetId = setId;
				InitialStickerId = initialStickerId;
				PopupMode = popupMode;
				ViewConfig = viewConfig;
			}
		}

		/// <summary>
		/// Rows, Columns and InitialCapacity only size the popup's info table when it is created;
		/// the table model gets its width from the sticker count instead.
		/// </summary>
		private const int Rows = 1;
		private const int Columns = 1;
		private const int InitialCapacity = 3;
		/// <summary>
		/// Upper bound passed to CalculateColumnsDividing when the sticker count is split into
		/// columns.
		/// </summary>
		private const int MaxColumns = 1000;

		private readonly IUiFactory _uiFactory;
		private readonly IAlbumResourcesPathResolver _albumResourcesPathResolver;
		private readonly IInboxTimersFacade _inboxTimersFacade;
		private readonly IAlbumFacade _albumFacade;
		private readonly AlbumSession _albumSession;
		private readonly Models.StickerViewModel[] _viewModels;
		private readonly Parameters _parameters;

		private Views.StickerInfosTableModel _stickerInfosTableModel;
		private Views.IStickersInfoPopup _popup;
		private Countdown _requestCountdown;
		private Countdown _giftCountdown;
		/// <summary>
		/// Cached expiration dates read by both CreateOptions and the TurnOn methods, so
		/// UpdateExpirationDates must run before either of them.
		/// </summary>
		private DateTime _requestStickerExpirationDate;
		private DateTime _giftStickerExpirationDate;

		/// <summary>
		/// Holds the sticker currently shown; Next and Previous clicks move it, and OnStart reads
		/// it to build the result.
		/// </summary>
		private CircularProvider<Models.StickerViewModel> _circularProvider;

		public AlbumStickersInfoController(IUiFactory uiFactory, IAlbumResourcesPathResolver albumResourcesPathResolver,
			IInboxTimersFacade inboxTimersFacade, IAlbumFacade albumFacade, AlbumSession albumSession, Parameters parameters)
		{
			_uiFactory = uiFactory;
			_albumResourcesPathResolver = albumResourcesPathResolver;
			_inboxTimersFacade = inboxTimersFacade;
			_albumFacade = albumFacade;
			_albumSession = albumSession;
			_parameters = parameters;

			_viewModels = _parameters.ViewModels;
		}

		protected override void OnInitialize()
		{
			var popupPath = _albumResourcesPathResolver.GetStickerInfoPopupPath(_albumSession.AlbumId);
			_popup = _uiFactory.Create<Views.IStickersInfoPopup>(popupPath, true);
			_popup.InitializeStickerInfosTable(Rows, Columns, InitialCapacity, _parameters.ViewConfig);
			_popup.Mode = _parameters.PopupMode;

			UpdateExpirationDates();

			var columns = Inventory.TableParameters.CalculateColumnsDividing(_viewModels.Length, MaxColumns);

			// The table model is built with twice the computed column count.
			_stickerInfosTableModel = new Views.StickerInfosTableModel(_viewModels, Rows, 2 * columns);

			// The predicate picks the starting sticker by matching InitialStickerId.
			_circularProvider = new CircularProvider<Models.StickerViewModel>(_viewModels, vm => vm.Id == _parameters.InitialStickerId);

			_popup.StickerInfosDataModel = _stickerInfosTableModel;
			// With TimeSpan.Zero, CreateOptions compares the expiration dates directly against
			// now.
			_popup.SetOptions(CreateOptions(TimeSpan.Zero));

			// The initial column is the computed column count plus the current index; for example,
			// 5 columns and a current index of 2 give 7.
			var emptyColumnsCount = columns + _circularProvider.CurrentIndex;
			_popup.SetInitialColumn(emptyColumnsCount);
			_popup.SetInitialData(_circularProvider.GetCurrent());
		}

		protected override async void OnStart()
		{
			// The countdowns need the popup's content, so they are created here, after
			// OnInitialize has made the popup.
			_requestCountdown = new Countdown(((IContentView)_popup).Content.GetFramePulse());
			// Both countdowns share CountdownOnStopped, which re-reads both dates and restarts
			// each countdown whose date is still in the future.
			_requestCountdown.Stopped += CountdownOnStopped;
			_requestCountdown.Updated += RequestCountdownOnUpdated;

			_giftCountdown = new Countdown(((IContentView)_popup).Content.GetFramePulse());
			_giftCountdown.Stopped += CountdownOnStopped;
			_giftCountdown.Updated += GiftCountdownOnUpdated;

			_popup.NextClicked += OnNextClicked;
			_popup.PreviousClicked += OnPreviousClicked;

			TurnOnCountdowns();

			// Only a completed show yields an action: a sticker with Amount 0 becomes a Request
			// and any non-zero amount becomes a Gift; any other outcome gives NoAction.
			if ((await ViewContext.ShowAsync(_popup, StopToken, ShowingBehaviors.DefaultNoTapOutside)).IsCompleted)
			{
				var viewModel = _circularProvider.GetCurrent();
				AlbumStickersInfoControllerResult result = viewModel.Amount == 0
				                                            ? AlbumStickersInfoControllerResult.Request(viewModel)
				                                            : AlbumStickersInfoControllerResult.Gift(viewModel);
				Complete(result);
			}
			else
			{
				Complete(AlbumStickersInfoControllerResult.NoAction());
			}
		}

		/// <summary>
		/// Unsubscribes and disposes both countdowns, which it dereferences directly, so OnStart
		/// must have run first.
		/// </summary>
		protected override void OnStop()
		{
			_requestCountdown.Stopped -= CountdownOnStopped;
			_requestCountdown.Updated -= RequestCountdownOnUpdated;
			_requestCountdown.Dispose();

			_giftCountdown.Stopped -= CountdownOnStopped;
			_giftCountdown.Updated -= GiftCountdownOnUpdated;
			_giftCountdown.Dispose();

			_popup.NextClicked -= OnNextClicked;
			_popup.PreviousClicked -= OnPreviousClicked;
		}

		protected override void OnDispose()
		{
			// The popup is disposed here rather than in OnStop, so it stays alive after the
			// countdowns are gone.
			_popup.Dispose();
		}

		private void RequestCountdownOnUpdated(TimeSpan timeSpan)
		{
			_popup.SetRequestExpirationDate(timeSpan);
		}

		private void GiftCountdownOnUpdated(TimeSpan timeSpan)
		{
			_popup.SetGiftExpirationDate(timeSpan);
		}

		/// <summary>
		/// When a countdown ends, both dates are re-read, the options are rebuilt using the span
		/// the countdown reports, the popup is redrawn, and the countdowns restart for any date
		/// still in the future.
		/// </summary>
		private void CountdownOnStopped(TimeSpan timeSpan)
		{
			UpdateExpirationDates();
			_popup.SetOptions(CreateOptions(timeSpan));
			_popup.Invalidate();
			TurnOnCountdowns();
		}

		private void OnNextClicked()
		{
			SetData(_circularProvider.GetNext());
		}

		private void OnPreviousClicked()
		{
			SetData(_circularProvider.GetPrevious());
		}

		/// <summary>
		/// Navigation rebuilds the options from fresh dates with TimeSpan.Zero before showing the
		/// new sticker, then restarts the countdowns.
		/// </summary>
		private void SetData(Models.StickerViewModel viewModel)
		{
			UpdateExpirationDates();
			_popup.SetOptions(CreateOptions(TimeSpan.Zero));
			_popup.SetData(viewModel);
			TurnOnCountdowns();
		}

		private void UpdateExpirationDates()
		{
			_requestStickerExpirationDate = _inboxTimersFacade.GetMessageExpirationDate(MessageType.Request, RewardType.AlbumSticker);
			_giftStickerExpirationDate = _inboxTimersFacade.GetMessageExpirationDate(MessageType.Gift, RewardType.AlbumSticker);
		}

		/// <summary>
		/// Each flag is true when its expiration date minus timeSpan is at or before now; for
		/// example, with a gift expiring at 10:00:02 and now at 10:00:00, giftSent is false for
		/// TimeSpan.Zero and true for a 2 s span.
		/// </summary>
		private StickerInfoOptions CreateOptions(TimeSpan timeSpan)
		{
			var now = Time.Now;
			// View-only mode holds only when the album status is exactly ViewOnly.
			var isViewOnlyMode = _albumFacade.GetStatus(_albumSession.AlbumId) == Status.AlbumStatus.ViewOnly;
			var tradingEnabled = _parameters.Album.IsTradingEnabled();
			var requestSent = _requestStickerExpirationDate - timeSpan <= now;
			var giftSent = _giftStickerExpirationDate - timeSpan <= now;
			return new StickerInfoOptions(isViewOnlyMode, tradingEnabled, requestSent, giftSent);
		}

		private void TurnOnCountdowns()
		{
			TurnOnRequestCountdown();
			TurnOnGiftCountdown();
		}

		private void TurnOnRequestCountdown()
		{
			// A countdown starts only for a date strictly in the future; a past or current date
			// leaves it idle.
			if (_requestStickerExpirationDate > Time.Now)
			{
				_requestCountdown.Start(_requestStickerExpirationDate);
			}
		}

		private void TurnOnGiftCountdown()
		{
			if (_giftStickerExpirationDate > Time.Now)
			{
				_giftCountdown.Start(_giftStickerExpirationDate);
			}
		}
	}
}
