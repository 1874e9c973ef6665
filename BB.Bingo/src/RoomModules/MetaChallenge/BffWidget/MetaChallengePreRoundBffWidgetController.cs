/*
 * Shows a meta-challenge widget on the pre-round screen that opens the challenge when clicked.
 * Start builds the widget asynchronously and gives it the expiration date when the challenge has
 * one. It then adds the widget to the canvas and subscribes to its clicks and to card buying,
 * which hides it. Stop undoes those steps only if the widget was created.
 */
using System;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomModules.MetaChallenge.BffWidget.Views;
using BB.Bingo.RoomModules.MetaChallenge.Common;
using BB.Controllers;
using BB.Assets;
using BB.Features.MetaChallenge.Common;
using BB.Features.MetaChallenge.Common.Analytics;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.MetaChallenge.BffWidget
{
	internal class MetaChallengePreRoundBffWidgetController : ControllerBase
	{
		private readonly BingoEventAggregator _eventAggregator;
		private readonly IOpenMetaChallengeCommand _openMetaChallengeCommand;
		private readonly IMetaChallengeModuleInfoProvider _moduleInfoProvider;
		private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;
		private readonly IMetaChallengeViewsFactory _metaChallengeViewsFactory;

		private IMetaChallengePreRoundWidgetView _widget;

		public MetaChallengePreRoundBffWidgetController(BingoEventAggregator eventAggregator,
			IOpenMetaChallengeCommand openMetaChallengeCommand, IMetaChallengeModuleInfoProvider moduleInfoProvider,
			IBingoRoomSoundsPlayer bingoRoomSoundsPlayer, IMetaChallengeViewsFactory metaChallengeViewsFactory)
		{
			_eventAggregator = eventAggregator;
			_openMetaChallengeCommand = openMetaChallengeCommand;
			_moduleInfoProvider = moduleInfoProvider;
			_bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
			_metaChallengeViewsFactory = metaChallengeViewsFactory;
		}

		public override bool HasFastInitialization => true;

		protected override void OnInitialize() { }

		protected override async void OnStart()
		{
			IOperationResult<IMetaChallengePreRoundWidgetView> result =
				await _metaChallengeViewsFactory.CreatePreRoundBffWidgetViewAsync(StopToken);

			// A cancelled or late result is disposed if it completed, and nothing is subscribed.
			// This lets OnStop treat a null widget as having nothing to undo.
			if (IsControllerDead || result.IsCancelled)
			{
				result.DisposeIfCompleted();
				return;
			}

			_widget = result.Result;

			if (_moduleInfoProvider.InfoModel.HasExpiration)
			{
				_widget.SetExpiration(_moduleInfoProvider.InfoModel.ExpirationDate);
			}

			Canvas.AddChild(_widget);

			_widget.Clicked += OnWidgetClicked;

			//Due to shutter
			_eventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
		}

		protected override void OnStop()
		{
			// Null when start never finished or was cancelled; in that case no click or
			// card-buying subscription exists to remove.
			if (_widget == null)
			{
				return;
			}

			_eventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);

			_widget.Clicked -= OnWidgetClicked;
			Canvas.RemoveChild(_widget);
			_widget = null;
		}

		protected override void OnDispose() { }

		private void OnCardsBuying(int _)
		{
			_widget.Hide();
		}

		/// <summary>
		/// Clicks on an expired challenge do nothing. The using block holds the disposable returned
		/// by StopRoomBackMusicModal until the open command's task completes, then disposes it.
		/// </summary>
		private async void OnWidgetClicked()
		{
			if (_moduleInfoProvider.InfoModel.IsExpired)
			{
				return;
			}

			using (_bingoRoomSoundsPlayer.StopRoomBackMusicModal())
			{
				await _openMetaChallengeCommand.ExecuteAsync(this, _moduleInfoProvider.InfoModel.MetaChallengeId,
					MetaChallengeType.Pass,
					OpenMetaChallengeSource.BffWidget, ViewContext);
			}
		}
	}
}
