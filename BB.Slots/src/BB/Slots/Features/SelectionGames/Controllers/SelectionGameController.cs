/*
 * Base controller for a selection game. It converts the parameters' data into a game model once,
 * builds the view on initialize, attaches it and plays on start, and completes with the play
 * result. Subclasses supply the view, the play sequence and the share rule, and sharing also
 * requires that the session support it. Mini-game music, chosen by the game index, replaces the
 * spin and bonus music while the game runs and is stopped on stop.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Slots.Common.Sounds;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using BB.Slots.Features.SelectionGames.Models;
using BB.Slots.Features.SelectionGames.Services;
using BB.Slots.Features.SelectionGames.Views;

namespace BB.Slots.Features.SelectionGames.Controllers
{
	internal abstract class SelectionGameController<TView, TModel> : ControllerWithResultBase<PickGameResultBase>
		where TView : ISelectionGameView
		where TModel : ISelectionGameModel
	{
		protected readonly SelectionGameParams Parameters;
		protected readonly ISelectionRoundFactory RoundFactory;

		private readonly IFeedpostSharingCommand _sharingCommand;
		private readonly IMachineSoundModel _machineSoundModel;
		private readonly AuthenticatedSession _authenticatedSession;

		protected TModel GameModel { get; }
		protected TView GameView { get; private set; }

		protected SelectionGameController(
			SelectionGameParams parameters,
			ISelectionRoundFactory roundFactory,
			IFeedpostSharingCommand sharingCommand,
			IMachineSoundModel machineSoundModel,
			ISelectionGameModelConverter<TModel> converter,
			AuthenticatedSession authenticatedSession)
		{
			Parameters = parameters;
			RoundFactory = roundFactory;
			_sharingCommand = sharingCommand;
			_machineSoundModel = machineSoundModel;
			_authenticatedSession = authenticatedSession;
			// The model is converted once and then kept: GameModel has no setter, so it never
			// changes afterward.
			GameModel = converter.Convert(parameters.Data);
		}

		protected abstract TView CreateGameView();
		protected abstract Task<PickGameResultBase> PlayAsync();
		protected abstract bool IsShareAvailable(SelectionRoundCompleteResult lastResult);

		protected sealed override void OnInitialize()
		{
			GameView = CreateGameView();
		}

		protected sealed override async void OnStart()
		{
			Canvas.AddChild(GameView);

			SwitchMusic();

			var result = await PlayAsync();
			// The controller may be stopped while PlayAsync is awaited, so it completes only while
			// it is still alive, and a torn-down controller reports no result.
			if (IsControllerAlive)
			{
				Complete(result);
			}
		}

		protected sealed override void OnStop()
		{
			GetMiniGameMusic().Stop();
			Canvas.RemoveChild(GameView);
		}

		protected sealed override void OnDispose()
		{
			GameView.Dispose();
		}

		protected bool CanShare(SelectionRoundCompleteResult lastResult)
		{
			return _authenticatedSession.SupportsSharing && IsShareAvailable(lastResult);
		}

		protected Task ShareAsync(FeedpostModel feedpost)
		{
			return _sharingCommand.ExecuteAsync(this, feedpost);
		}

		private void SwitchMusic()
		{
			var miniGameMusic = GetMiniGameMusic();

			// When the game index has no mini-game music, the spin and bonus music are left
			// playing.
			if (!miniGameMusic.IsEmpty)
			{
				_machineSoundModel.GetSpinMusic().Stop();
				_machineSoundModel.GetBonusMusic().Stop();
				miniGameMusic.Play(true);
			}
		}

		private ISlotSound GetMiniGameMusic()
		{
			return _machineSoundModel.GetMiniGameMusic(Parameters.GameIndex);
		}

	}
}
