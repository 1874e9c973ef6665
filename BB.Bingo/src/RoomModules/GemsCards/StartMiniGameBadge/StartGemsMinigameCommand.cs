/*
 * Creates the gems minigame under a given controller and then shows it. A cancelled creation stops
 * there. Otherwise it runs the optional success callback, sends the minigame-opened analytics
 * event, plays the start sound, and shows the game. The game is disposed once showing ends.
 */
using System;
using BB.Bingo.RoomModules.GemsCards.Common.Communication.Analytics;
using BB.Bingo.RoomModules.GemsCards.MiniGame;
using BB.Bingo.Common.Minigame.Common;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Sounds;
using BB.Controllers;

namespace BB.Bingo.RoomModules.GemsCards.StartMiniGameBadge
{
    public class StartGemsMinigameCommand : IStartGemsMinigameCommand
    {
        private readonly IGemsAnalytics _gemsAnalytics;
        private readonly IGemsCardsMiniGameFactory _gemsCardsMiniGameFactory;
        private readonly IShowBingoMiniGameCommand _showBingoMiniGameCommand;
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;
        private readonly IBingoSoundPlayer _soundPlayer;

        public StartGemsMinigameCommand(IGemsAnalytics gemsAnalytics,
            IGemsCardsMiniGameFactory gemsCardsMiniGameFactory,
            IShowBingoMiniGameCommand showBingoMiniGameCommand,
            IFeatureModsSoundPlayerProvider modsSoundPlayerProvider,
            IBingoRoomSoundsPlayer bingoRoomSoundsPlayer)
        {
            _gemsAnalytics = gemsAnalytics;
            _gemsCardsMiniGameFactory = gemsCardsMiniGameFactory;
            _showBingoMiniGameCommand = showBingoMiniGameCommand;
            _bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
            // The sound player is resolved once, for the GemsCards modifier, and is used for every
            // execution.
            _soundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.GemsCards);
        }

        /// <summary>
        /// Because this is async void, callers cannot await it. The view context and stop token of
        /// the given controller are used for both creation and showing.
        /// </summary>
        public async void Execute(ControllerBase controller, Action successAction = null)
        {
            var miniGame = await _gemsCardsMiniGameFactory.CreateAsync(controller, controller.ViewContext, controller.StopToken);

            // On cancellation, nothing after this point runs: no callback, analytics or sound.
            if (miniGame.IsCancelled)
            {
                return;
            }

            successAction?.Invoke();

            _gemsAnalytics.SendMinigameOpened();

            _soundPlayer.PlaySound("sound_minigame_starting", false, false, false);

            // The using block disposes the game once ExecuteAsync finishes, including when it
            // throws.
            using (var game = miniGame.Result)
            {
                await _showBingoMiniGameCommand.ExecuteAsync(game, controller.ViewContext, controller.StopToken);
            }
        }
    }
}
