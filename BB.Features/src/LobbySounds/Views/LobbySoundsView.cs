/*
 * Plays the lobby background sound in a loop and fades its volume between 0 and 1 over 1000 ms.
 * FadeStart and FadeStop cancel any running fade through the shared repeatable token source before
 * starting their own, so only the latest fade keeps changing the volume. Each fade builds an
 * interpolation action driven by the frame pulse, and its values are written to the sound model's
 * volume.
 */
using BB.Assets;
using BB.Features.Infra.Coordinators;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.AudioPlayers;
using Monosyne.Content;
using Monosyne.Models;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using PackageAttributes;
using System;
using System.Threading.Tasks;

namespace BB.Features.LobbySounds.Views
{
    [SceneResource("builtin/sounds/lobby_sounds", "sounds.object")]
    public class LobbySoundsView : UiControl, ILobbySoundsView
    {
        private const float MaxVolume = 1f;
        private const float MinVolume = 0f;
        private const int FadeDurationMs = 1000;

        private readonly SoundPlayerNode _backgroundMusic;
        private readonly RepeatableCancellationTokenSource _fadeSoundCts;

        private ControlNode _effect;
        private ControlNode _mc_sfxLobbyBackground;
        private StreamingNode _lobbyBackgroundSound;

        public LobbySoundsView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // _mc_sfxLobbyBackground is assigned only in InitializeComponents, so that method must
            // have run before this line, or the lookup fails on null.
            _backgroundMusic = _mc_sfxLobbyBackground.FindByIdAndVerify<SoundPlayerNode>("lobbyBackgroundSound");
            // Looping is set once here, and the play controls below do not change it.
            BackgroundMusicPlayer.Looping = true;

            _fadeSoundCts = new RepeatableCancellationTokenSource();
        }

        private SoundModel BackgroundMusicModel => _backgroundMusic.SoundModel;

        private AbstractPlayer BackgroundMusicPlayer => _backgroundMusic.Player;

        private IFramePulse FramePulse => _backgroundMusic.Game.FramePulse;

        public void Start() => BackgroundMusicPlayer.Play();

        public void Pause() => BackgroundMusicPlayer.Pause();

        public void Resume() => BackgroundMusicPlayer.Resume();

        public void Stop() => BackgroundMusicPlayer.Stop();

        /// <summary>
        /// Because this method is async void, callers cannot await the fade, and a later FadeStart
        /// or FadeStop cuts it short by cancelling the token.
        /// </summary>
        public async void FadeStart()
        {
            _fadeSoundCts.Cancel();

            // Only a stopped player is restarted from silence; a playing one fades up from its
            // current volume and a paused one is left as it is.
            if (BackgroundMusicPlayer.State == PlayerState.Stopped)
            {
                Start();
                await FadeSoundAsync(MinVolume, MaxVolume);
            }
            else if (BackgroundMusicPlayer.State != PlayerState.Paused)
            {
                await FadeSoundAsync(BackgroundMusicModel.Volume, MaxVolume);
            }
        }

        public async void FadeStop()
        {
            _fadeSoundCts.Cancel();

            if (BackgroundMusicPlayer.State != PlayerState.Stopped && BackgroundMusicPlayer.State != PlayerState.Paused)
            {
                // Stop runs only after the fade completes; a cancelled fade ends the await
                // normally, so the token is checked to skip Stop.
                var token = _fadeSoundCts.Token;
                await FadeSoundAsync(MaxVolume, MinVolume);
                if (token.IsCancellationRequested)
                {
                    return;
                }

                Stop();
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            // Cancel comes before Dispose so a running fade stops writing the volume before the
            // token source is released.
            _fadeSoundCts.Cancel();
            _fadeSoundCts.Dispose();
        }

        private async Task FadeSoundAsync(float startVolume, float endVolume)
        {
            // A new action is built for each fade, so the SetVolume handler is attached to that
            // action only and handlers do not pile up across fades.
            InterpolateIntervalAction<float> changeVolumeAction = new InterpolateIntervalAction<float>()
                .WithParameters(FadeDurationMs, startVolume, endVolume, MathHelper.LinearInterpolation);

            changeVolumeAction.ValueChange += SetVolume;

            // The shared token lets a Cancel from the next fade, or from OnDispose, end this await
            // early.
            await ActionUtils.StartActionAsync(changeVolumeAction, FramePulse, _fadeSoundCts.Token);
        }

        private void SetVolume(float volume) => BackgroundMusicModel.Volume = volume;

        protected override void InitializeComponents()
        {
            // Fills the node chain that the constructor's lookup relies on, before base
            // initialization runs.
            _effect = _rootNode.FindById<ControlNode>("Effect");
            _mc_sfxLobbyBackground = _effect.FindById<ControlNode>("mc_sfxLobbyBackground");
            _lobbyBackgroundSound = _mc_sfxLobbyBackground.FindById<StreamingNode>("lobbyBackgroundSound");

            base.InitializeComponents();
        }
    }
}
