/*
 * Runs the Bee mini-game for a round. After the base play step, unless the game is dead, it lowers
 * the room's background music for the whole run and loops the Bee music. It then builds a
 * BeeMiniGameController from the model, view and config and awaits that controller until it
 * completes or the token cancels it. The Bee music is stopped inside the fade scope, so it ends
 * before the room music handle is disposed.
 */
namespace BB.Bingo.RoomModules.Bee.MiniGame
{
	using System;
	using System.Threading.Tasks;
	using BB.Bingo.Common.MiniGame.Common;
	using BB.Bingo.Common.Sounds;
	using BB.Bingo.Room.Common.Sounds;
	using BB.Bingo.RoomBasis.RoundMiniGames.Common;
	using BB.Bingo.RoomModules.Bee.Common.Models;
	using BB.Bingo.RoomModules.Bee.MiniGame.Views;
	using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame;
	using BB.Bingo.Room.Common.Promo;
	using BB.Bingo.Room.Common.Mods;
	using BB.Commands;
	using BB.Controllers;
	using Monosyne;
	using System.Threading;

	internal class BeeMiniGame : BingoMiniGameBase<IBeeMiniGameView, BeeMiniGameModel>	
	{
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;
        private readonly IBingoSoundPlayer _soundPlayer;
        private readonly BeeConfig _config;

        public BeeMiniGame(
			BeeMiniGameModel model,
			IBeeMiniGameView view,
			BeeConfig config,
			Func<IPromosManager> roundPromosManagerCreateFunc,
			IMiniGamePromoViewFactory promoTimerViewFactory,
			ControllerBase controller,
			ICreateControllerCommand createControllerCommand,
			IBingoRoomSoundsPlayer bingoRoomSoundsPlayer,
            IFeatureModsSoundPlayerProvider modsSoundPlayerProvider) : base(model, view, roundPromosManagerCreateFunc, promoTimerViewFactory, controller)
        {
			_createControllerCommand = createControllerCommand;
			_bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
			// Resolved once for the Bee modifier and used only for the mini-game music.
			_soundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.Bee);
            _config = config;
        }

		public override RoundMiniGamePriority Priority => RoundMiniGamePriority.Bee;

        public override async Task PlayGameAsync(CancellationToken token)
        {
            // IsGameDead is checked only after the base step has finished, so a game found dead at
            // that point plays no music and starts no controller.
            await base.PlayGameAsync(token);

            if (IsGameDead)
            {
                return;
            }

            // Fades the room music from 1f down to CityMusicLowVolume over
            // FadeCityMusicVolumeDurationMs, paced by the view's FramePulse; the returned handle
            // scopes that lowered volume to this block.
            using (_bingoRoomSoundsPlayer.FadeRoomBackMusicModal(1f, _config.CityMusicLowVolume, _config.FadeCityMusicVolumeDurationMs, MiniGameView.FramePulse))
            {
                // Started before the controller is created so the music covers the controller's
                // whole lifetime.
                _soundPlayer.PlaySound("sound_music", true);
                try
                {
                    var parameters = new BeeMiniGameController.Parameters(MiniGameModel, MiniGameView, _config);
                    // Awaiting the Unit result keeps the music and fade scope alive until the
                    // controller ends; the same token is passed so cancelling it also ends this
                    // wait.
                    await _createControllerCommand.CreateAndAddControllerAsync<BeeMiniGameController, BeeMiniGameController.Parameters, Unit>(Controller, parameters, token: token);
                }
                finally
                {
                    // Runs even if the controller await throws, so the looped music stops while
                    // the room music is restored by the using.
                    _soundPlayer.StopSound("sound_music");
                }
            }
        }
	}
}
