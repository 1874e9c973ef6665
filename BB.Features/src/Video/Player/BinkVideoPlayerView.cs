/*
 * Wraps a streamed video node in a scene-defined player with a play/pause/replay button, a mute
 * button, a progress bar, a timer text and a buffering overlay. The constructor builds the extra
 * nodes on top of the design nodes that InitializeComponents finds by id, and subscribes to frame
 * pulses, game pause, touch input and stream events; OnDispose removes those subscriptions. Each
 * frame updates progress from the decoder. Stream failure, game pause (when the settings ask for
 * it) and reaching the last frame all go through ShowReplayButton, which clears the stream URL, so
 * Play must reload it. Analytics reporting and the optional instrumentation run alongside these
 * transitions.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Assets.Nodes;
using BB.Features.Overlays.Views;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Fsm;
using Monosyne.Graphics.Primitives;
using Monosyne.Input;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Video;
using PackageAttributes;
using BB.Features.Analytics.GameInstrumentation.Video;
using Time = Monosyne.Time;

namespace BB.Features.Video.Player
{
    [SceneResource("builtin/features/video_player", "scene.object")]
    public class BinkVideoPlayerView : UiControl, IBinkVideoPlayerView
    {
        /// <summary>
        /// Any touch shows the player bar and restarts the hide countdown.
        /// </summary>
        private readonly AbstractTouchTranslator _touchTranslator;
        private readonly IVideoEventReporter _videoEventReporter;
        private readonly VideoSettings _videoSettings;
        private readonly VideoEventAggregator _eventAggregator;
        private readonly WebVideoNode _streamNode;
        /// <summary>
        /// When this countdown stops, the player bar is hidden unless the stream is buffering or
        /// the replay state is active.
        /// </summary>
        private readonly Countdown _hidePanelCountdown;
        private readonly IFramePulse _pulse;
        private readonly ContainerNode _bufferingProgress;
        /// <summary>
        /// Full-size rectangle behind the loading view: black until a frame exists, then
        /// translucent gray so the frame stays visible.
        /// </summary>
        private readonly PrimitiveRendererNode<FilledRectangle, PrimitiveRender<FilledRectangle>> _fade;
        private readonly ILoadingView _loadingView;
        /// <summary>
        /// Shown while playback is live; ShowReplayButton hides it and a replay shows it again.
        /// </summary>
        private readonly BlockPointerEventsNode _blockPointerEventsNode;
        /// <summary>
        /// Passed with every report and instrumentation context so durations can be measured from
        /// when the view was created.
        /// </summary>
        private readonly DateTime _videoShownTime;

        private static readonly TimeSpan HidePanelInterval = TimeSpan.FromSeconds(3);
        private static readonly Color TransparentGray = new Color(0, 0, 0, 0.33f);

        /// <summary>
        /// Kept so a replay can reassign the same URL after the stream node's URL was set to null.
        /// </summary>
        private string _url;
        private bool _paused;
        private bool _mute;
        /// <summary>
        /// Set by Stop and ShowReplayButton; tells Play to reload the stream and tells the play
        /// button to play instead of pause.
        /// </summary>
        private bool _replay;
        /// <summary>
        /// Updated each frame from the decoder and reused by TrySendInstrumentation.
        /// </summary>
        private TimeSpan _elapsedTime;
        /// <summary>
        /// Guarantees ReportVideoOpened runs at most once per view; it is never reset.
        /// </summary>
        private bool _videoOpenTracked;
        #region Design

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
        
        #endregion Design
        /// <summary>
        /// The body reads design fields such as _imageLoader_video, so it needs
        /// InitializeComponents to have filled them during base construction.
        /// </summary>
        public BinkVideoPlayerView(ContainerNode rootNode, IHierarchicContentManager contentManager, WebVideoLoader videoLoader, IUiFactory uiFactory, AbstractTouchTranslator touchTranslator, IVideoEventReporter videoEventReporter, VideoSettings videoSettings, VideoEventAggregator eventAggregator)
            : base(rootNode, contentManager)
        {
            _touchTranslator = touchTranslator;
            _videoEventReporter = videoEventReporter;
            _videoSettings = videoSettings;
            _eventAggregator = eventAggregator;
            rootNode.TransformModel.Position = Vector2D.Zero;
            rootNode.TransformModel.Origin = Vector2D.Zero;

            _pulse = rootNode.GetFramePulse();
            _pulse.FramePulsate += PulseOnFramePulsate;

            Game.Paused += GameOnPaused;

            _touchTranslator.Translated += TouchTranslatorOnTranslated;
            _hidePanelCountdown = new Countdown(_pulse, 1000f, 0);
            _hidePanelCountdown.Stopped += HidePanelCountdownOnStopped;

            // Blocks pointer events over the video area and sits under the stream node (DrawOrder
            // 0 vs 1).
            _blockPointerEventsNode = new BlockPointerEventsNode(Game) { DrawOrder = 0 };
            _blockPointerEventsNode.BoundingRect = _imageLoader_video.BoundingRect;
            _imageLoader_video.AddChild(_blockPointerEventsNode);

            //Initialize player
            _streamNode = new WebVideoNode(Game, videoLoader){DrawOrder = 1};
            _streamNode.Loaded += StreamNodeOnLoaded;
            _streamNode.LoadFailed += LoadFailed;
            _streamNode.LastFrameReached += LastFrameReached;
            _streamNode.ExceptionOccured += StreamNodeOnExceptionOccured;
            _streamNode.BufferingChanged += StreamNodeOnBufferingChanged;
            _imageLoader_video.AddChild(_streamNode);

            _button_sound.Clicked += OnSoundButtonClicked;
            _button_play.Clicked += OnPlayButtonClicked;

            // The buffering overlay, above the video at DrawOrder 2, holds the fade and the
            // centred loading view; it stays visible until IsBuffering first becomes false.
            _bufferingProgress = new ContainerNode(Game, 2) { DrawOrder = 2 };
            _bufferingProgress.BoundingRect = _imageLoader_video.BoundingRect;
            _fade = new PrimitiveRendererNode<FilledRectangle, PrimitiveRender<FilledRectangle>>(Game)
            {
                Primitive = new FilledRectangle(
                    (float)_bufferingProgress.BoundingRect.Width,
                    (float)_bufferingProgress.BoundingRect.Height),
                TransformModel =
                {
                    Color = Color.Black
                },
            };

            _loadingView = uiFactory.Create<ILoadingView>(true);
            _loadingView.Content.DrawOrder = 1;
            _loadingView.Content.TransformModel.Position = _bufferingProgress.BoundingRect.GetMidpoint();
            _bufferingProgress.AddChild(_fade);
            _bufferingProgress.AddChild(_loadingView);
            _imageLoader_video.AddChild(_bufferingProgress);

            // The player bar starts visible and hides after the 3-second interval unless touched.
            _hidePanelCountdown.Start(Time.Now + HidePanelInterval);

            // _paused is false at this point, so the button shows its pause state and a first
            // press pauses.
            Play_states_Pause();
            SetProgress(TimeSpan.Zero, TimeSpan.Zero);
            
            _videoShownTime = Time.Now;
            _eventAggregator.VideoShowing.Raise();
        }

        public IVideoPlayerInstrumentation VideoPlayerInstrumentation { get; set; }

        /// <summary>
        /// Keeps the play-button state and the stream node's pause flag in step: paused shows the
        /// "play" state, playing shows "pause".
        /// </summary>
        private bool Paused
        {
            get { return _paused; }
            set
            {
                _paused = value;
                if (_paused)
                    Play_states_Play();
                else
                    Play_states_Pause();
                _streamNode.Paused = _paused;
            }
        }

        /// <summary>
        /// Mute sets stream volume to 0, otherwise 1, and switches the sound button state.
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
                _streamNode.Volume = _mute ? 0 : 1;
            }
        }

        public bool IsCompleted { get; private set; }

        public bool IsBuffering
        {
            get { return !_bufferingProgress.Hidden; }
            private set
            {
                // Acts only on a real change: Hidden equal to value means the requested state
                // differs from the current one. Once a frame has been decoded, a black fade
                // switches to translucent gray; Play resets it to black for a replay.
                if (_bufferingProgress.Hidden == value)
                {
                    _bufferingProgress.Hidden = !value;
                    if (_streamNode.VideoFrame != null)
                    {
                        if (_fade.TransformModel.Color.Equals(Color.Black))
                            _fade.TransformModel.Color = TransparentGray;
                    }
                }
            }
        }

        public string Url
        {
            set
            {
                _url = value;
                _streamNode.Url = _url;
            }
        }

        public Size Size
        {
            set { SetSize(value); }
        }

        /// <summary>
        /// Events start with empty handlers so they can be raised without null checks.
        /// </summary>
        public event Action PlayClicked = () => { };
        public event Action PauseClicked = () => { };
        public event Action<bool> MuteClicked = m => { };

        /// <summary>
        /// Does nothing unless paused. After Stop or ShowReplayButton cleared the stream URL, it
        /// reassigns the stored URL, forces the buffering overlay on with a black fade and
        /// re-blocks pointer input before unpausing.
        /// </summary>
        public void Play()
        {
            if (Paused)
            {
                TryTrackVideoOpened();
                if (_replay)
                {
                    Url = _url;
                    StreamNodeOnBufferingChanged(true);
                    _blockPointerEventsNode.Hidden = false;
                    _fade.TransformModel.Color = Color.Black;
                    _replay = false;
                }
                Paused = false;
                IsCompleted = false;

                TrySendInstrumentation(VideoPlayerInstrumentationType.Strated);
            }
        }

        public void Pause()
        {
            if (!Paused)
                Paused = true;
        }

        /// <summary>
        /// Pauses and drops the stream; the next Play reloads from the stored URL.
        /// </summary>
        public void Stop()
        {
            Paused = true;
            _replay = true;
            _streamNode.Url = null;
        }

        /// <summary>
        /// Raises VideoClosed, removes every handler added in the constructor, stops the hide
        /// countdown, then reports closing with the stored URL and shown time.
        /// </summary>
        protected override void OnDispose()
        {
            _eventAggregator.VideoClosed.Raise();
            _pulse.FramePulsate -= PulseOnFramePulsate;
            _streamNode.Loaded -= StreamNodeOnLoaded;
            _streamNode.LoadFailed -= LoadFailed;
            _streamNode.LastFrameReached -= LastFrameReached;
            _streamNode.ExceptionOccured -= StreamNodeOnExceptionOccured;
            _streamNode.BufferingChanged -= StreamNodeOnBufferingChanged;
            Game.Paused -= GameOnPaused;
            _touchTranslator.Translated -= TouchTranslatorOnTranslated;
            _hidePanelCountdown.Stopped -= HidePanelCountdownOnStopped;
            _hidePanelCountdown.Stop();

            TrySendInstrumentation(VideoPlayerInstrumentationType.Closed);
            _videoEventReporter.ReportVideoClosed(_url, _videoShownTime);
            base.OnDispose();
        }

        /// <summary>
        /// Instrumentation type Strated is sent here on load and also from Play when resuming from
        /// pause.
        /// </summary>
        private void StreamNodeOnLoaded()
        {
            TrySendInstrumentation(VideoPlayerInstrumentationType.Strated);
            TryTrackVideoOpened();
            // Hides the overlay once the stream has loaded, whether or not buffering was showing.
            IsBuffering = false;
        }

        private void HidePanelCountdownOnStopped(TimeSpan timeSpan)
        {
            if (!_streamNode.IsBuffering && !_replay)
                Player_bar_Hide();
        }

        private void TouchTranslatorOnTranslated(Event @event)
        {
            Player_bar_Default();
            _hidePanelCountdown.Start(Time.Now + HidePanelInterval);
        }

        private void StreamNodeOnBufferingChanged(bool buffering)
        {
            IsBuffering = buffering;
        }

        /// <summary>
        /// Reported on every game pause; the player switches to replay only when
        /// VideoInvalidateOnGamePause is set.
        /// </summary>
        private void GameOnPaused()
        {
            _videoEventReporter.ReportGamePaused(_url, _videoShownTime);

            if (_videoSettings.VideoInvalidateOnGamePause)
            {
                ShowReplayButton(false);
            }
        }

        private void StreamNodeOnExceptionOccured(Exception exception)
        {
            TrySendInstrumentation(VideoPlayerInstrumentationType.BufferingError);
            ShowReplayButton(false);
        }

        private void LoadFailed()
        {
            TrySendInstrumentation(VideoPlayerInstrumentationType.VideoNotLoaded);
            ShowReplayButton(false);
        }

        private void LastFrameReached()
        {
            TrySendInstrumentation(VideoPlayerInstrumentationType.Ended);
            ShowReplayButton(true);
        }

        /// <summary>
        /// Common end state for failure, game pause and completion: stream cleared, paused, replay
        /// icon, bar shown, overlay hidden and pointer blocking removed. Only LastFrameReached
        /// passes true, so IsCompleted is false after errors.
        /// </summary>
        private void ShowReplayButton(bool isCompleted)
        {
            _streamNode.Url = null;
            Paused = true;
            Play_states_Replay();
            Player_bar_Default();
            IsBuffering = false;
            _blockPointerEventsNode.Hidden = true;
            _replay = true;
            IsCompleted = isCompleted;
        }

        private void TryTrackVideoOpened()
        {
            if (_videoOpenTracked)
                return;

            _videoOpenTracked = true;
            _videoEventReporter.ReportVideoOpened(_url, _videoShownTime);
        }

        /// <summary>
        /// Sends nothing when no instrumentation is attached; total time is zero until the decoder
        /// is initialized.
        /// </summary>
        private void TrySendInstrumentation(VideoPlayerInstrumentationType type)
        {
            if (VideoPlayerInstrumentation == null)
                return;
            var totalTime = _streamNode.IsDecoderInitialized ? 
                TimeSpan.FromSeconds(_streamNode.VideoDescription.TotalFrames / _streamNode.VideoDescription.FrameRate) : TimeSpan.Zero;
            var context = new VideoPlayerInstrumentationContext(type, _elapsedTime, totalTime, _videoShownTime);
            VideoPlayerInstrumentation.SendInstrumentation(context);
        }

        /// <summary>
        /// Runs every frame. Example: 300 total frames at 30 fps give 10 s; current frame 150 gives
        /// 5 s, so the timer reads "00:05 / 00:10". With no current frame, the total frame count is
        /// used, so progress shows full.
        /// </summary>
        private void PulseOnFramePulsate(float a)
        {
            if (_streamNode.IsDecoderInitialized)
            {
                var totalTime =
                    TimeSpan.FromSeconds(_streamNode.VideoDescription.TotalFrames / _streamNode.VideoDescription.FrameRate);

                var currentFrame = _streamNode.VideoFrame is VideoFrame videoFrame
                    ? (uint)videoFrame.FrameNumber
                    : _streamNode.VideoDescription.TotalFrames;

                _elapsedTime = TimeSpan.FromSeconds(currentFrame / _streamNode.VideoDescription.FrameRate);
                SetProgress(_elapsedTime, totalTime);
            }
            else
            {
                SetProgress(TimeSpan.Zero, TimeSpan.Zero);
            }
        }

        /// <summary>
        /// In the replay state the button always plays, even if the stream is otherwise paused.
        /// </summary>
        private void OnPlayButtonClicked()
        {
            if (_replay || Paused)
            {
                Play();
                PlayClicked();
            }
            else
            {
                Pause();
                PauseClicked();
            }
        }

        private void OnSoundButtonClicked()
        {
            Mute = !Mute;
            MuteClicked(Mute);
        }

        /// <summary>
        /// Resizes every layer to the new size; the clip scissor keeps its X, Y and height and
        /// takes only the new width, and the progress bar is scaled to the new width at its current
        /// height.
        /// </summary>
        private void SetSize(Size size)
        {
            var rect = new Rectangle(size);
            Content.BoundingRect = rect;
            _streamNode.TextureRenderer.Size = size;
            _video_player.BoundingRect = rect;
            _imageLoader_video.BoundingRect = rect;
            _blockPointerEventsNode.BoundingRect = rect;

            _fade.Primitive.SetSize(size.Width, size.Height);
            _bufferingProgress.BoundingRect = rect;
            _loadingView.Content.TransformModel.Position = _bufferingProgress.BoundingRect.GetMidpoint();

            var cs = _clip.RasterizerModel.Scissor;
            _clip.RasterizerModel.Scissor = new Rectangle(cs.X, cs.Y, size.Width, cs.Height);

            _progress.Scale(new Size(size.Width, _progress.BoundingRect.Height), 
                StretchMode.AspectFitFromLeftTop,
                StretchDirection.Up);
        }

        /// <summary>
        /// With zero total time the bar is set to 0 of range 0..1, so it shows empty rather than
        /// using a zero-length range.
        /// </summary>
        private void SetProgress(TimeSpan time, TimeSpan totalTime)
        {
            _timer_text.SetText($"{time:mm\\:ss} / {totalTime:mm\\:ss}");
            if (totalTime > TimeSpan.Zero)
                _progress.Numeric.SetValues(0, (float)time.TotalMilliseconds, (float)totalTime.TotalMilliseconds);
            else
                _progress.Numeric.SetValues(0, 0, 1);
        }

        #region Working with FSM

        /// <summary>
        /// Each helper sends one named event to a design node's state machine; the _Async forms
        /// return the task from SendEventAsync.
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

        private void Button_play_Up()
        {
            _button_play.StateMachine.SendEvent("up");
        }

        private Task Button_play_Up_Async()
        {
            return SendEventAsync(_button_play, "up");
        }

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

        private void Button_sound_Up()
        {
            _button_sound.StateMachine.SendEvent("up");
        }

        private Task Button_sound_Up_Async()
        {
            return SendEventAsync(_button_sound, "up");
        }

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

        #region Design

        /// <summary>
        /// Lookups are nested: each search starts from a node found before it, so this order must
        /// follow the scene hierarchy.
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

        #endregion Design
    }
}
