/*
 * Hosts the lobby sound view while the controller runs. It creates the view on initialize, adds it
 * to the canvas and registers it with the music coordinator on start, and fades the sound in or
 * out as the lobby sounds service reports. Stop undoes the start steps, and dispose releases the
 * view.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Infra.Coordinators;
using BB.Features.LobbySounds.Services;
using BB.Features.LobbySounds.Views;

namespace BB.Features.LobbySounds
{
    public class LobbySoundsController : ControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IMusicCoordinator _musicCoordinator;
        private readonly ILobbySoundsService _lobbySoundsService;

        private IMusicPlaybackRegistration _musicPlaybackRegistration;
        private ILobbySoundsView _lobbySoundsView;

        public LobbySoundsController(IUiFactory uiFactory, IMusicCoordinator musicCoordinator, ILobbySoundsService lobbySoundsService)
        {
            _uiFactory = uiFactory;
            _musicCoordinator = musicCoordinator;
            _lobbySoundsService = lobbySoundsService;
        }

        protected override void OnInitialize() => _lobbySoundsView = _uiFactory.Create<ILobbySoundsView>();

        protected override void OnStart()
        {
            Canvas.AddChild(_lobbySoundsView);

            _musicPlaybackRegistration = _musicCoordinator.RegisterPlayback(_lobbySoundsView);

            // The handlers are attached before Start because Start immediately raises SoundStarted
            // or SoundStopped for the current scene.
            _lobbySoundsService.SoundStarted += OnSoundStarted;
            _lobbySoundsService.SoundStopped += OnSoundStopped;

            _lobbySoundsService.Start();
        }

        protected override void OnStop()
        {
            // The fade begins before the view is removed and the service stopped. FadeStop is
            // async void, so it carries on without being awaited.
            _lobbySoundsView.FadeStop();

            Canvas.RemoveChild(_lobbySoundsView);

            _musicCoordinator.Unregister(_musicPlaybackRegistration);

            _lobbySoundsService.SoundStarted -= OnSoundStarted;
            _lobbySoundsService.SoundStopped -= OnSoundStopped;

            _lobbySoundsService.Stop();
        }

        protected override void OnDispose() => _lobbySoundsView.Dispose();

        private void OnSoundStarted() => _lobbySoundsView.FadeStart();

        private void OnSoundStopped() => _lobbySoundsView.FadeStop();
    }
}
