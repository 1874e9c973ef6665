/*
 * Shows the Blast start-mini-game badge. On start it builds the badge view asynchronously, then
 * fills in the current extra-pick balance and, when the event has an expiration date, a countdown.
 * ExtraPickCounterEvent refreshes the balance. A click opens the SuperMasterSaveUp save-up game
 * for the event's id while room music is stopped.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomModules.Blast.Common;
using BB.Bingo.RoomModules.Blast.Events;
using BB.Bingo.RoomModules.Blast.StartMiniGameBadge.Views;
using BB.Controllers;
using Core;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Commands;
using Monosyne.Components;

namespace BB.Bingo.RoomModules.Blast.StartMiniGameBadge
{
	internal class BlastStartMiniGameBadgeController : ControllerBase
	{
		// === SERVICES ===
		private readonly IBlastViewsFactory _viewsFactory;
		private readonly IBlastInfoProvider _infoProvider;
		private readonly IOpenSaveUpGameCommand _openCommand;
		private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;

		// === STATE ===
		private IBlastStartMiniGameContainerView _badgeView;

		// === CONSTRUCTORS ===

		public BlastStartMiniGameBadgeController(
			IBlastViewsFactory viewsFactory,
			IBlastInfoProvider infoProvider,
			IOpenSaveUpGameCommand openCommand,
			IBingoRoomSoundsPlayer bingoRoomSoundsPlayer)
		{
			_viewsFactory = viewsFactory;
			_infoProvider = infoProvider;
			_openCommand = openCommand;
			_bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
		}

		public override bool HasFastInitialization => true;

		// === LIFECYCLE METHODS ===
		
		protected override void OnInitialize()
		{
		}
		
		/// <summary>
		/// This async void hook creates the view with StopToken. A cancelled result leaves
		/// _badgeView null, so OnStop skips removal.
		/// </summary>
		protected override async void OnStart()
		{
			OperationResult<IBlastStartMiniGameContainerView> result = await _viewsFactory.CreateStartMiniGameBadgeAsync(StopToken);
			if (result.IsCancelled)
			{
				return;
			}

			_badgeView = result.Result;
			Canvas.AddChild(_badgeView);
			_badgeView.SetExtraPicks(_infoProvider.RoundModel.NewExtraPickBalance);
			// Without an expiration date, no countdown is started and the view keeps its initial
			// state.
			if (_infoProvider.InfoModel.ExpirationDate != null)
			{
				_badgeView.StartTimer(_infoProvider.InfoModel.ExpirationDate.Value);
			}

			// Clicks are subscribed only after the view is added and filled in.
			_badgeView.Clicked += OnMinigameStartButtonClick;
		}

		protected override void OnStop()
		{
			if (_badgeView != null)
			{
				_badgeView.Clicked -= OnMinigameStartButtonClick;
				Canvas.RemoveChild(_badgeView, ComponentRemoveMode.Dispose);
			}
		}

		protected override void OnDispose()
		{
		}
		
		protected override bool HandleEvent(IEvent e)
		{
			switch (e)
			{
				case ExtraPickCounterEvent _:
					// The event can arrive before the view exists. Skipping it then loses nothing,
					// because OnStart reads the latest stored balance.
					_badgeView?.SetExtraPicks(_infoProvider.RoundModel.NewExtraPickBalance);
					return true;
			}
			
			return base.HandleEvent(e);
		}

		private async void OnMinigameStartButtonClick()
		{
			// The handle returned by StopRoomBackMusicModal is disposed only after the save-up
			// command's task completes.
			using(_bingoRoomSoundsPlayer.StopRoomBackMusicModal())
			{
				await _openCommand.ExecuteAsync(
					this,
					SaveUpGameType.SuperMasterSaveUp,
					new SaveUpData(_infoProvider.InfoModel.Id),
					SaveUpGameSource.Room,
					ViewContext,
					StopToken);
			}
		}
	}
}
