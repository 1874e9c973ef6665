/*
 * Loads three sound scene views and hands them to a sounds player built on the controller's
 * canvas. OnInitialize creates the player and the views. OnStart registers the views with the
 * player by priority, and OnStop asks the player to unload them. OnDispose disposes the views and
 * then the player, so the fields set in OnInitialize must exist by the time the other three run.
 */
using System;
using BB.App.StandaloneTutorial.Infrastructure;
using BB.Assets;
using BB.Controllers;
using BB.Features.Resources.Remote;

namespace BB.App.StandaloneTutorial
{
    internal class StandaloneRoundSoundsController : ControllerBase
    {
        private readonly Func<Monosyne.Scene.V3.ContainerNode, IStandaloneRoundSoundsPlayer> _soundsPlayerFactory;
        private readonly IUiFactory _uiFactory;

        private IStandaloneRoundSoundsPlayer _soundsPlayer;

        private RemoteResourceContentView _ftueSoundsScene;
        private RemoteResourceContentView _bingoRoomSoundScene;
        private RemoteResourceContentView _commonSoundsScene;

        /// <inheritdoc />
        public StandaloneRoundSoundsController(Func<Monosyne.Scene.V3.ContainerNode, IStandaloneRoundSoundsPlayer> soundsPlayerFactory, IUiFactory uiFactory)
        {
            _soundsPlayerFactory = soundsPlayerFactory;
            _uiFactory = uiFactory;
        }

        /// <inheritdoc />
        protected override void OnInitialize()
        {
            // The factory receives this controller's Canvas, so the player is created once per
            // controller and is tied to that node.
            _soundsPlayer = _soundsPlayerFactory.Invoke(Canvas);
            _ftueSoundsScene = _uiFactory.Create<RemoteResourceContentView>("builtin/features/ftue/standalone/sounds/sounds.object");
            _bingoRoomSoundScene = _uiFactory.Create<RemoteResourceContentView>("builtin/bingo/sounds.object");
            _commonSoundsScene = _uiFactory.Create<RemoteResourceContentView>("sounds.object");
        }

        /// <inheritdoc />
        protected override void OnStart()
        {
            // The tutorial scene is passed priority 3, the bingo room scene 2 and the common scene
            // 1. The same three views are re-added on every start.
            _soundsPlayer.AddSoundsSceneByPriority(_ftueSoundsScene, 3);
            _soundsPlayer.AddSoundsSceneByPriority(_bingoRoomSoundScene, 2);
            _soundsPlayer.AddSoundsSceneByPriority(_commonSoundsScene, 1);
        }

        /// <inheritdoc />
        protected override void OnStop()
        {
            // Only the player's loaded scenes are unloaded here. The views themselves stay alive
            // until OnDispose, so a later OnStart can register them again.
            _soundsPlayer.UnloadSoundsScenes();
        }

        /// <inheritdoc />
        protected override void OnDispose()
        {
            // The scene views are disposed before the player that was holding them.
            _ftueSoundsScene.Dispose();
            _bingoRoomSoundScene.Dispose();
            _commonSoundsScene.Dispose();
            _soundsPlayer.Dispose();
        }
    }
}
