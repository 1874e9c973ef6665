/*
 * A UI control that plays a video URL through a native player node and drives a player bar with
 * play and sound buttons. The buttons' look is switched by sending named events to node state
 * machines. Setting Url starts initialization, which races the first decoded frame against a
 * 10-second timeout. A timeout, media failure, game pause (when enabled) or reaching the end all
 * put the view into replay mode, tracked by the _replay flag that makes the next Play restart from
 * position zero. Touches show the bar and restart a countdown that hides it; disposal cancels
 * pending waits, unhooks handlers and reports closing.
 */
using Core;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Fsm;
using Monosyne.Input;
using Monosyne.Graphics.Primitives;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Tools.Extensions;
using Monosyne.Tools.Utils;
using Monosyne.Video;
using BB.Assets;
using BB.Assets.Nodes;
using BB.Features.Analytics.GameInstrumentation.Video;
using BB.Features.Overlays.Views;
using BB.Features.Utils;
using ContentSystem.Scenes;
using PackageAttributes;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Video.Player
{
    [SceneResource("builtin/features/video_player", "scene.object")]
    public class HlsVideoPlayerView : UiControl, IHlsVideoPlayerView
    {
        /// <summary>
        /// Time after the last touch before the player bar is hidden.
        /// </summary>
        private static readonly TimeSpan HidePanelInterval = TimeSpan.FromSeconds(3);
        /// <summary>
        /// Translucent overlay that replaces opaque black once a frame exists, so rebuffering
        /// leaves the video visible.
        /// </summary>
        private static readonly Color TransparentGray = new Color(0, 0, 0, 0.33f);

        /// <summary>
        /// Longest wait for the first frame, in milliseconds, before initialization counts as
        /// failed.
        /// </summary>
        private const int MaxInitTimeMs = 10000;

        private readonly AbstractTouchTranslator _touchTranslator;
        private readonly IVideoEventReporter _videoEventReporter;
        private readonly VideoSettings _videoSettings;
        private readonly VideoEventAggregator _eventAggregator;
        private readonly VideoPlayerNode _playerNode;
        private readonly Countdown _hidePanelCountdown;
        private readonly ContainerNode _bufferingProgress;
        private readonly PrimitiveRendererNode<FilledRectangle, PrimitiveRender<FilledRectangle>> _fade;
        private readonly ILoadingView _loadingView;
        private readonly BlockPointerEventsNode _blockPointerEventsNode;
        private readonly DateTime _videoShownTime;
        /// <summary>
        /// Cancelled in OnDispose; frame callbacks and the init wait check it so nothing runs after
        /// disposal.
        /// </summary>
        private readonly CancellationTokenSource _disposeTokenSource;
        private readonly CancellationToken _disposeToken;

        private string _url;
        private bool _paused;
        private bool _mute;
        private bool _replay;
        private bool _videoOpenTracked;
        /// <summary>
        /// Linked to the dispose token and replaced on every init; cancelling it stops the timeout
        /// without reporting failure.
        /// </summary>
        private CancellationTokenSource _delayCancellationSource;
        /// <summary>
        /// Completed by OnFrameAvailable; its task is what WaitInitWithDelaySafeAsync races against
        /// the timeout.
        /// </summary>
        private TaskCompletionSource<Unit> _initSource;
        private Task _initTask;

        private LinearLayoutGroupNode _video_player;
        private ControlNode _imageLoader_video;
        private RasterizerNode _clip;
        private ControlNode _loading;
        private ControlNode _player_bar;
        private ProgressBarNode _progress;
        private ButtonNode _button_play;
        private ButtonNode _button_sound;
        private ContainerNode _timer;
        private ControlNode _play_states;
        private ControlNode _sounds_states;
        private BitmapTextNode _timer_text;

        public event Action PlayClicked = () => { };
        public event Action PauseClicked = () => { };
        public event Action<bool> MuteClicked = a => { };

        public IVideoPlayerInstrumentation VideoPlayerInstrumentation { get; set; }

        private IVideoPlayer NativePlayer
        {
            get { return _playerNode.PlayerComponent.Player; }
        }

        /// <summary>
        /// The setter always forwards to the native player, even when the value is unchanged. The
        /// paused state shows the "play" icon and the playing state shows the "pause" icon.
        /// </summary>
        private bool Paused
        {
            get
            {
                return _paused;
            }

            set
            {
                _paused = value;

                if (_paused)
                {
                    Play_states_Play();
                    NativePlayer.Pause();
                }
                else
                {
                    Play_states_Pause();
                    NativePlayer.Play();
                }
            }
        }

        /// <summary>
        /// Maps mute to volume 0 and unmute to volume 1, and switches the sound icon to match.
        /// </summary>
        public bool Mute
        {
            get { return _mute; }
            set
            {
                _mute = value;
                if (_mute)
                    Sounds_states_Off();
                else
                    Sounds_states_On();
                NativePlayer.Volume = _mute ? 0 : 1;
            }
        }

        public bool IsCompleted { get; private set; }

        /// <summary>
        /// Buffering is shown by un-hiding the overlay that holds the fade and loading view.
        /// </summary>
        public bool IsBuffering
        {
            get { return !_bufferingProgress.Hidden; }
            private set
            {
                // Acts only on a change: Hidden equal to value means the overlay is in the
                // opposite state. Once a frame exists, an opaque black fade is swapped for
                // translucent gray.
                if (_bufferingProgress.Hidden == value)
                {
                    _bufferingProgress.Hidden = !value;
                    if (_playerNode.VideoFrame != null && _fade.TransformModel.Color.Equals(Color.Black))
                        _fade.TransformModel.Color = TransparentGray;
                }
            }
        }

        /// <summary>
        /// Write-only; every assignment restarts initialization with the new URL.
        /// </summary>
        public string Url
        {
            set
            {
                _url = value;
                Initialize();
            }
        }

        /// <summary>
        /// MediaFailed and MediaEnded are removed before being added so repeated inits keep one
        /// subscription each. FrameAvailable is only added, because OnFrameAvailable and
        /// MediaFailed remove it.
        /// </summary>
        private async void Initialize()
        {
            NativePlayer.MediaFailed -= OnMediaFailed;
            NativePlayer.MediaEnded -= LastFrameReached;
            NativePlayer.FrameAvailable += OnFrameAvailable;
            NativePlayer.MediaFailed += OnMediaFailed;
            var dataSource = new VideoDataSourceDescription(_url, VideoSourceProtocol.LocalMedia);
            _playerNode.PlayerComponent.SourceDescription = dataSource;
            // A fresh completion source per init, so the race starts with an incomplete task.
            _initSource = new TaskCompletionSource<Unit>();
            _initTask = _initSource.Task;
            await WaitInitWithDelaySafeAsync();
            // End-of-media is hooked only after the wait returns, whether by first frame, timeout
            // or disposal.
            NativePlayer.MediaEnded += LastFrameReached;
        }

        public Size Size
        {
            set { SetSize(value); }
        }

        /// <summary>
        /// Does nothing unless paused. In replay mode it first shows the buffering overlay and
        /// opaque fade, rewinds, shows the pointer blocker and player node, clears _replay and
        /// re-initializes so a new first frame is awaited. Then it unpauses.
        /// </summary>
        public void Play()
        {
            if (Paused)
            {
                TryTrackVideoOpened();

                if (_replay)
                {
                    StreamNodeOnBufferingChanged(true);
                    NativePlayer.PlaybackPosition = 0;
                    _blockPointerEventsNode.Hidden = false;
                    _fade.TransformModel.Color = Color.Black;
                    _playerNode.Visible = true;
                    _replay = false;
                    Initialize();
                }

                Paused = false;
                IsCompleted = false;
                TrySendInstrumentation(VideoPlayerInstrumentationType.Strated);
            }
        }

        /// <summary>
        /// No-op when already paused.
        /// </summary>
        public void Pause()
        {
            if (!Paused)
            {
                Paused = true;
            }
        }

        /// <summary>
        /// Setting _replay makes the next Play do a full restart instead of resuming.
        /// </summary>
        public void Stop()
        {
            Paused = true;
            _replay = true;
            NativePlayer.PlaybackPosition = 0;
        }

        /// <summary>
        /// The dispose token is cancelled first so an in-flight init wait or late frame callback
        /// returns without acting. Then it unhooks every handler, stops the countdown and reports
        /// closing with the time the view was shown.
        /// </summary>
        protected override void OnDispose()
        {
            _disposeTokenSource.Cancel();
            _disposeTokenSource.Dispose();
            _eventAggregator.VideoClosed.Raise();
            NativePlayer.MediaEnded -= LastFrameReached;
            NativePlayer.FrameAvailable -= OnFrameAvailable;
            NativePlayer.MediaFailed -= OnMediaFailed;
            Game.Paused -= GameOnPaused;
            _touchTranslator.Translated -= TouchTranslatorOnTranslated;
            _hidePanelCountdown.Stopped -= HidePanelCountdownOnStopped;
            _hidePanelCountdown.Stop();
            TrySendInstrumentation(VideoPlayerInstrumentationType.Closed);
            _videoEventReporter.ReportVideoClosed(_url, _videoShownTime);
            base.OnDispose();
        }

        /// <summary>
        /// While in replay mode the bar stays visible so the replay button can be reached.
        /// </summary>
        private void HidePanelCountdownOnStopped(TimeSpan timeSpan)
        {
            if (!_replay)
                Player_bar_Hide();
        }

        /// <summary>
        /// Any translated touch shows the bar and pushes the hide deadline 3 seconds ahead.
        /// </summary>
        private void TouchTranslatorOnTranslated(Event e)
        {
            Player_bar_Default();
            _hidePanelCountdown.Start(Time.Now + HidePanelInterval);
        }

        private void StreamNodeOnBufferingChanged(bool buffering)
        {
            IsBuffering = buffering;
        }

        /// <summary>
        /// One-shot handler that unsubscribes itself. It completes the init task and cancels the
        /// timeout, so the wait sees a cancelled delay and reports no failure, then hides buffering
        /// and starts native playback.
        /// </summary>
        private void OnFrameAvailable()
        {
            NativePlayer.FrameAvailable -= OnFrameAvailable;
            if (!_disposeToken.IsCancellationRequested)
            {
                _initSource.TrySetResult(Unit.Nothing);
                if (_delayCancellationSource != null)
                {
                    _delayCancellationSource.Cancel();
                    _delayCancellationSource.Dispose();
                    _delayCancellationSource = null;
                }

                StreamNodeOnBufferingChanged(false);
                NativePlayer.Play();
            }
        }

        /// <summary>
        /// Always reported. With VideoInvalidateOnGamePause set, the video is dropped into replay
        /// mode as not completed.
        /// </summary>
        private void GameOnPaused()
        {
            _videoEventReporter.ReportGamePaused(_url, _videoShownTime);
            if (_videoSettings.VideoInvalidateOnGamePause)
                ShowReplayButton(false);
        }

        private void OnMediaFailed(VideoPlayerError a)
        {
            MediaFailed();
        }

        /// <summary>
        /// Shared by native media errors and the init timeout. It detaches the frame and failure
        /// listeners and cancels any pending timeout, then shows replay with IsCompleted false.
        /// </summary>
        private void MediaFailed()
        {
            NativePlayer.FrameAvailable -= OnFrameAvailable;
            NativePlayer.MediaFailed -= OnMediaFailed;
            if (_delayCancellationSource != null)
            {
                _delayCancellationSource.Cancel();
                _delayCancellationSource.Dispose();
                _delayCancellationSource = null;
            }

            TrySendInstrumentation(VideoPlayerInstrumentationType.VideoNotLoaded);
            ShowReplayButton(false);
        }

        /// <summary>
        /// Natural end of the video; the only path that sets IsCompleted to true.
        /// </summary>
        private void LastFrameReached()
        {
            TrySendInstrumentation(VideoPlayerInstrumentationType.Ended);
            ShowReplayButton(true);
        }

        /// <summary>
        /// Common end state for completion, failure and game pause. It pauses, hides the player
        /// node and buffering overlay, removes the pointer blocker, shows the replay icon and bar,
        /// and sets _replay so Play restarts from scratch.
        /// </summary>
        private void ShowReplayButton(bool isCompleted)
        {
            Paused = true;
            _playerNode.Visible = false;
            Play_states_Replay();
            Player_bar_Default();
            IsBuffering = false;
            _blockPointerEventsNode.Hidden = true;
            _replay = true;
            IsCompleted = isCompleted;
        }

        /// <summary>
        /// Reports the open at most once per view, on the first Play from a paused state.
        /// </summary>
        private void TryTrackVideoOpened()
        {
            if (!_videoOpenTracked)
            {
                _videoOpenTracked = true;
                _videoEventReporter.ReportVideoOpened(_url, _videoShownTime);
            }
        }

        /// <summary>
        /// Skipped when no instrumentation is attached; both durations are sent as zero along with
        /// the shown time.
        /// </summary>
        private void TrySendInstrumentation(VideoPlayerInstrumentationType type)
        {
            if (VideoPlayerInstrumentation == null)
                return;

            var instrumentationContext = new VideoPlayerInstrumentationContext(type, TimeSpan.Zero, TimeSpan.Zero,
                _videoShownTime);
            VideoPlayerInstrumentation.SendInstrumentation(instrumentationContext);
        }

        /// <summary>
        /// Replay mode or paused leads to Play, otherwise to Pause. Listeners are invoked after the
        /// state has changed.
        /// </summary>
        private void OnPlayButtonClicked()
        {
            if (_replay || Paused)
            {
                Play();
                PlayClicked.Invoke();
            }
            else
            {
                Pause();
                PauseClicked.Invoke();
            }
        }

        private void OnSoundButtonClicked()
        {
            Mute = !Mute;
            MuteClicked.Invoke(Mute);
        }

        /// <summary>
        /// Applies one size to every layer and the native frame bounds, recenters the loading view,
        /// and scales the progress bar to the new width while keeping its height.
        /// </summary>
        private void SetSize(Size size)
        {
            var bounds = new Rectangle(size);
            Content.BoundingRect = bounds;
            NativePlayer.FrameBounds = size;
            _video_player.BoundingRect = bounds;
            _imageLoader_video.BoundingRect = bounds;
            _blockPointerEventsNode.BoundingRect = bounds;
            _fade.Primitive.SetSize((float)size.Width, (float)size.Height);
            _bufferingProgress.BoundingRect = bounds;
            _loadingView.Content.TransformModel.Position = _bufferingProgress.BoundingRect.GetMidpoint();
            _progress.Scale(new Size(size.Width, _progress.BoundingRect.Height));
        }

        /// <summary>
        /// The previous delay source is cancelled and disposed, and a new one is linked to the
        /// dispose token, so disposal also ends the delay. Exceptions are swallowed, which leaves
        /// firstCompletedTask null and reports no failure.
        /// </summary>
        private async Task WaitInitWithDelaySafeAsync()
        {
            if (_delayCancellationSource != null)
            {
                _delayCancellationSource.Cancel();
                _delayCancellationSource.Dispose();
            }
            _delayCancellationSource =
                CancellationTokenSource.CreateLinkedTokenSource(new[] {_disposeToken});
            Task delayedTask = null;
            Task firstCompletedTask = null;
            try
            {
                delayedTask = Task.Delay(MaxInitTimeMs, _delayCancellationSource.Token);
                firstCompletedTask = await Task.WhenAny(_initTask, delayedTask);
            }
            catch
            {
            }

            // After disposal the outcome is ignored.
            if (_disposeToken.IsCancellationRequested)
                return;

            // Failure is reported only if the timer actually elapsed. If a frame arrives at 4 s,
            // the init task wins. If MediaFailed already ran, it cancelled the delay, so the delay
            // wins as cancelled and MediaFailed does not run twice. If nothing arrives within
            // 10000 ms, the delay wins uncancelled and MediaFailed runs.
            if (firstCompletedTask == delayedTask && !delayedTask.IsCanceled)
                MediaFailed();
        }

        #region States control methods
        #region player_bar
        /// <summary>
        /// Each helper below sends one named event to a node's state machine; the _Async variants
        /// do the same through SendEventAsync.
        /// </summary>
        private void Player_bar_Default()
        {
            _player_bar.StateMachine.SendEvent("default");
        }

        private Task Player_bar_Default_Async()
        {
            return SendEventAsync(_player_bar, "default");
        }

        private void Player_bar_Hide()
        {
            _player_bar.StateMachine.SendEvent("hide");
        }

        private Task Player_bar_Hide_Async()
        {
            return SendEventAsync(_player_bar, "hide");
        }

        private void Player_bar_Show()
        {
            _player_bar.StateMachine.SendEvent("show");
        }

        private Task Player_bar_Show_Async()
        {
            return SendEventAsync(_player_bar, "show");
        }
        #endregion

        #region button_play
        private void Button_play_Up()
        {
            _button_play.StateMachine.SendEvent("up");
        }

        private Task Button_play_Up_Async()
        {
            return SendEventAsync(_button_play, "up");
        }
        #endregion

        #region play_states
        private void Play_states_Play()
        {
            _play_states.StateMachine.SendEvent("play");
        }

        private Task Play_states_Play_Async()
        {
            return SendEventAsync(_play_states, "play");
        }

        private void Play_states_Pause()
        {
            _play_states.StateMachine.SendEvent("pause");
        }

        private Task Play_states_Pause_Async()
        {
            return SendEventAsync(_play_states, "pause");
        }

        private void Play_states_Replay()
        {
            _play_states.StateMachine.SendEvent("replay");
        }

        private Task Play_states_Replay_Async()
        {
            return SendEventAsync(_play_states, "replay");
        }
        #endregion

        #region button_sound
        private void Button_sound_Up()
        {
            _button_sound.StateMachine.SendEvent("up");
        }

        private Task Button_sound_Up_Async()
        {
            return SendEventAsync(_button_sound, "up");
        }
        #endregion

        #region sounds_states
        private void Sounds_states_On()
        {
            _sounds_states.StateMachine.SendEvent("on");
        }

        private Task Sounds_states_On_Async()
        {
            return SendEventAsync(_sounds_states, "on");
        }

        private void Sounds_states_Off()
        {
            _sounds_states.StateMachine.SendEvent("off");
        }

        private Task Sounds_states_Off_Async()
        {
            return SendEventAsync(_sounds_states, "off");
        }
        #endregion

        /// <summary>
        /// Resolves the named child nodes by id, each searched under its parent in the scene
        /// hierarchy, before the base initialization.
        /// </summary>
        protected override void InitializeComponents()
        {
            _video_player = _rootNode.FindById<LinearLayoutGroupNode>("video_player");
            _imageLoader_video = _video_player.FindById<ControlNode>("imageLoader_video");
            _clip = _video_player.FindById<RasterizerNode>("clip");
            _loading = _video_player.FindById<ControlNode>("loading");
            _player_bar = _clip.FindById<ControlNode>("player_bar");
            _progress = _player_bar.FindById<ProgressBarNode>("progress");
            _button_play = _player_bar.FindById<ButtonNode>("button_play");
            _button_sound = _player_bar.FindById<ButtonNode>("button_sound");
            _timer = _player_bar.FindById<ContainerNode>("timer");
            _play_states = _button_play.FindById<ControlNode>("play_states");
            _sounds_states = _button_sound.FindById<ControlNode>("sounds_states");
            _timer_text = _timer.FindById<BitmapTextNode>("timer_text");

            base.InitializeComponents();
        }
        #endregion

        /// <summary>
        /// Layers are added under imageLoader_video with draw orders 0 for the pointer blocker, 1
        /// for the buffering overlay (fade plus loading view) and 2 for the player node. The
        /// constructor also starts the bar-hide countdown, records the shown time and raises
        /// VideoShowing.
        /// </summary>
        public HlsVideoPlayerView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IUiFactory uiFactory, AbstractTouchTranslator touchTranslator,
            IVideoEventReporter videoEventReporter, VideoSettings videoSettings,
            VideoEventAggregator eventAggregator)
            : base(rootNode, contentManager)
        {
            _touchTranslator = touchTranslator;
            _videoEventReporter = videoEventReporter;
            _videoSettings = videoSettings;
            _eventAggregator = eventAggregator;

            rootNode.TransformModel.Position = Vector2D.Zero;
            rootNode.TransformModel.Origin = Vector2D.Zero;

            var framePulse = rootNode.GetFramePulse();
            Game.Paused += GameOnPaused;
            _touchTranslator.Translated += TouchTranslatorOnTranslated;
            _hidePanelCountdown = new Countdown(framePulse, 1000, 0);
            _hidePanelCountdown.Stopped += HidePanelCountdownOnStopped;

            _blockPointerEventsNode = new BlockPointerEventsNode(Game) {DrawOrder = 0};
            _blockPointerEventsNode.BoundingRect = _imageLoader_video.BoundingRect;
            _imageLoader_video.AddChild(_blockPointerEventsNode);

            _playerNode = new VideoPlayerNode(Game) {DrawOrder = 2};
            _imageLoader_video.AddChild(_playerNode);

            _button_sound.Clicked += OnSoundButtonClicked;

            _button_play.Clicked += OnPlayButtonClicked;

            _bufferingProgress = new ContainerNode(Game, 2)
            {
                DrawOrder = 1,
                BoundingRect = _imageLoader_video.BoundingRect
            };
            _fade = new PrimitiveRendererNode<FilledRectangle, PrimitiveRender<FilledRectangle>>(Game);
            _fade.Primitive = new FilledRectangle(_bufferingProgress.BoundingRect.Width,
                _bufferingProgress.BoundingRect.Height);
            _fade.TransformModel.Color = Color.Black;
            _loadingView = uiFactory.Create<ILoadingView>(true);
            _loadingView.Content.DrawOrder = 1;
            _loadingView.Content.TransformModel.Position = _bufferingProgress.BoundingRect.GetMidpoint();
            _bufferingProgress.AddChild(_fade);
            _bufferingProgress.AddChild(_loadingView);
            _imageLoader_video.AddChild(_bufferingProgress);

            _hidePanelCountdown.Start(Time.Now + HidePanelInterval);

            _timer_text.Hidden = true;

            // The initial icon matches the unpaused default of _paused.
            Play_states_Pause();

            _videoShownTime = Time.Now;

            _eventAggregator.VideoShowing.Raise();

            _disposeTokenSource = new CancellationTokenSource();
            _disposeToken = _disposeTokenSource.Token;
        }
    }
}
