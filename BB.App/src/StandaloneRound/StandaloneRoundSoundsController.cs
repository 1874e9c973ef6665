/*
 * Loads three sound scenes as views and registers them, ranked by priority, with a sounds player
 * bound to this controller's canvas. The scenes and the player are created in OnInitialize,
 * registered in OnStart, unloaded in OnStop and disposed in OnDispose, so OnInitialize must run
 * before OnStart.
 */
using System;
using BB.App.StandaloneRound.Infrastructure;
using BB.Assets;
using BB.Controllers;
using BB.Features.Resources.Remote;
using Monosyne.Scene.V3;

namespace BB.App.StandaloneRound
{
    internal class StandaloneRoundSoundsController : ControllerBase
    {
        private readonly Func<ContainerNode, IStandaloneRoundSoundsPlayer> _soundsPlayerFactory;
        private readonly IUiFactory _uiFactory;

        private IStandaloneRoundSoundsPlayer _soundsPlayer;

        private RemoteResourceContentView _ftueSoundsScene;
        private RemoteResourceContentView _bingoRoomSoundScene;
        private RemoteResourceContentView _commonSoundsScene;

        public StandaloneRoundSoundsController(Func<ContainerNode, IStandaloneRoundSoundsPlayer> soundsPlayerFactory, IUiFactory uiFactory)
        {
            _soundsPlayerFactory = soundsPlayerFactory;
            _uiFactory = uiFactory;
        }

        protected override void OnInitialize()
        {
            // The player is built from Canvas through the injected factory, so Canvas must already
            // be set when OnInitialize runs.
            _soundsPlayer = _soundsPlayerFactory(Canvas);
            _ftueSoundsScene = _uiFactory.Create<RemoteResourceContentView>("builtin/features/ftue/standalone/sounds/sounds.object", true);
            _bingoRoomSoundScene = _uiFactory.Create<RemoteResourceContentView>("builtin/bingo/sounds.object", true);
            _commonSoundsScene = _uiFactory.Create<RemoteResourceContentView>("sounds.object", true);
        }

        protected override void OnStart()
        {
            // Priorities 3, 2 and 1 rank the tutorial scene first, the bingo room scene second and
            // the common scene last.
            _soundsPlayer.AddSoundsSceneByPriority(_ftueSoundsScene, 3);
            _soundsPlayer.AddSoundsSceneByPriority(_bingoRoomSoundScene, 2);
            _soundsPlayer.AddSoundsSceneByPriority(_commonSoundsScene, 1);
        }

        protected override void OnStop()
        {
            // Only unloads: the scene views stay alive so a later OnStart can register them again,
            // and they are freed only in OnDispose.
            _soundsPlayer.UnloadSoundsScenes();
        }

        protected override void OnDispose()
        {
            _ftueSoundsScene.Dispose();
            _bingoRoomSoundScene.Dispose();
            _commonSoundsScene.Dispose();
            _soundsPlayer.Dispose();
        }
    }
}
