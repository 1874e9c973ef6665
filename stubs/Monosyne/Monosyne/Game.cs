// Stand-in for the Monosyne game engine: the game, its initialize/update cycle, frame pulses and timers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Components;
using Monosyne.Graphics;
using Monosyne.Platform;
using Monosyne.Threading;

namespace Monosyne
{
    /// <summary>Raises <see cref="FramePulsate"/> once a frame with the frame's time in milliseconds.</summary>
    public interface IFramePulse
    {
        event Action<float> FramePulsate;

        float TimeScale { get; set; }
    }


    /// <summary>A frame pulse that is driven from outside.</summary>
    public interface IManualFramePulse : IFramePulse
    {
        void Pulsate(uint frameUid, float frameTime);
    }


    /// <summary>A frame pulse the engine drives; each pulse passes the frame time scaled by <see cref="TimeScale"/>.</summary>
    public class FramePulse : IManualFramePulse
    {
        private uint _frameUid;


        public event Action<float> FramePulsate;


        public float TimeScale { get; set; } = 1f;


        public void Pulsate(float frameTime) => Pulsate(++_frameUid, frameTime);


        public void Pulsate(uint frameUid, float frameTime)
        {
            _frameUid = frameUid;
            FramePulsate?.Invoke(frameTime * TimeScale);
        }
    }


    /// <summary>
    /// Counts frame time from a pulse and raises <see cref="Elapsed"/> when the interval has passed;
    /// a one-shot timer then stops, the others start over. A timer runs from construction.
    /// </summary>
    public class GameTimer : IDisposable
    {
        public enum TimerMode
        {
            Normal,
            Default,
            OneShot,
            ElapseOnce,
            Countdown,
            Repeat,
            Repeatable,
            Loop,
            Looped,
            Looping,
            Cyclic,
            Continuous,
            PingPong,
            ManualUpdate,
            Skippable,
            Milliseconds,
            ElapsedEvents
        }


        private readonly IFramePulse _framePulse;
        private float _interval;
        private float? _nextInterval;
        private float _passed;
        private bool _running;


        public GameTimer(float interval, IFramePulse framePulse, TimerMode mode = TimerMode.Normal)
        {
            _interval = interval;
            _framePulse = framePulse;
            Mode = mode;
            Start();
        }


        /// <summary>A timer whose first interval differs from the ones after it.</summary>
        public GameTimer(float firstInterval, float otherIntervals, IFramePulse framePulse, TimerMode mode = TimerMode.Normal) : this(firstInterval, framePulse, mode)
        {
            _nextInterval = otherIntervals;
        }


        public GameTimer(float interval, IFramePulse framePulse, TimerMode mode, bool start) : this(interval, framePulse, mode)
        {
            if (!start)
            {
                Stop();
            }
        }


        public event Action Elapsed;


        public TimerMode Mode { get; set; }

        public bool IsRunning => _running;

        /// <summary>Milliseconds left until the timer elapses.</summary>
        public float Left => MathF.Max(0, _interval - _passed);


        public static Task Wait(TimeSpan time, IFramePulse framePulse, CancellationToken token = default)
        {
            return Wait((float) time.TotalMilliseconds, framePulse, token);
        }


        /// <summary>As Wait; with <paramref name="throwOnCancel"/> false a cancelled wait completes instead of failing.</summary>
        public static Task Wait(float milliseconds, IFramePulse framePulse, CancellationToken token, bool throwOnCancel)
        {
            Task wait = Wait(milliseconds, framePulse, token);
            return throwOnCancel ? wait : wait.ContinueWith(_ => { }, TaskContinuationOptions.ExecuteSynchronously);
        }


        /// <summary>Completes after the pulse has counted <paramref name="milliseconds"/>, or is cancelled with the token.</summary>
        public static Task Wait(float milliseconds, IFramePulse framePulse, CancellationToken token = default)
        {
            var completion = new TaskCompletionSource<bool>();
            var timer = new GameTimer(milliseconds, framePulse, TimerMode.OneShot);
            CancellationTokenRegistration registration = default;
            timer.Elapsed += () =>
            {
                registration.Dispose();
                completion.TrySetResult(true);
            };
            if (token.CanBeCanceled)
            {
                registration = token.Register(() =>
                {
                    timer.Stop();
                    completion.TrySetCanceled(token);
                });
            }

            timer.Start();
            return completion.Task;
        }


        public void Start()
        {
            if (_running)
            {
                return;
            }

            _running = true;
            if (_framePulse != null)
            {
                _framePulse.FramePulsate += OnFramePulsate;
            }
        }


        public void Stop()
        {
            if (!_running)
            {
                return;
            }

            _running = false;
            if (_framePulse != null)
            {
                _framePulse.FramePulsate -= OnFramePulsate;
            }
        }


        public void Reset() => _passed = 0;


        public void ResetTo(float interval)
        {
            _interval = interval;
            _passed = 0;
        }


        /// <summary>Counts frame time by hand (for timers that are not driven by a pulse).</summary>
        public void Update(float frameTime) => OnFramePulsate(frameTime);


        public void Dispose() => Stop();


        private void OnFramePulsate(float frameTime)
        {
            _passed += frameTime;
            if (_passed < _interval)
            {
                return;
            }

            _passed = 0;
            if (_nextInterval.HasValue)
            {
                _interval = _nextInterval.Value;
            }

            if (Mode == TimerMode.OneShot || Mode == TimerMode.ElapseOnce || Mode == TimerMode.Countdown)
            {
                Stop();
            }

            Elapsed?.Invoke();
        }
    }


    /// <summary>Runs actions on the game thread environment.</summary>
    public static class ContextMarshaller
    {
        public static Task MarshalAsync(IThreadEnvironment environment, Action action)
        {
            if (environment?.SynchronizationContext == null || SynchronizationContext.Current == environment.SynchronizationContext)
            {
                action();
                return Task.CompletedTask;
            }

            var completion = new TaskCompletionSource<bool>();
            environment.SynchronizationContext.Post(_ =>
            {
                try
                {
                    action();
                    completion.SetResult(true);
                }
                catch (Exception e)
                {
                    completion.SetException(e);
                }
            }, null);
            return completion.Task;
        }


        public static Task<T> MarshalAsync<T>(IThreadEnvironment environment, Func<T> func)
        {
            T result = default;
            return MarshalAsync(environment, () => { result = func(); }).ContinueWith(_ => result, TaskContinuationOptions.ExecuteSynchronously);
        }

        public static Task MarshalAsync(Game game, Action action) => MarshalAsync(game?.GameThreadEnvironment, action);
    }


    public enum GameState
    {
        Created,
        Initialized,
        Running,
        Paused,
        Terminated,
        Play,
        Finalized
    }


    /// <summary>
    /// The game: holds the components (the scene roots), and on each <see cref="Tick"/> runs the
    /// frame pulse, the pulsers, the next-frame actions and the components' updates. Rendering
    /// goes to <see cref="OnRenderFrame"/> and draws nothing.
    /// </summary>
    public abstract class Game : IDisposable
    {
        private readonly List<GameComponent> _children = new List<GameComponent>();
        private readonly FramePulse _framePulse = new FramePulse();
        private readonly DateTime _startTime = DateTime.UtcNow;
        private TimeSpan _totalTime;


        protected Game(IPlatform platform)
        {
            Platform = platform;
            GameView = platform?.GameView;
        }


        public event Action Paused;

        public event Action Resumed;


        public IPlatform Platform { get; }

        public IGameView GameView { get; protected set; }

        public IFramePulse FramePulse => _framePulse;


        /// <summary>How fast game time runs (the frame pulse's scale).</summary>
        public float TimeScale
        {
            get => _framePulse.TimeScale;
            set => _framePulse.TimeScale = value;
        }

        public RenderSupport RenderSupport { get; } = new RenderSupport();

        public RenderContext RenderContext { get; } = new RenderContext();

        public AudioSupport AudioSupport { get; } = new AudioSupport();

        public Random Random { get; } = new Random();

        public GameState GameState { get; private set; } = GameState.Created;

        public TimeSpan TotalTime => _totalTime;

        public IThreadEnvironment GameThreadEnvironment => Platform?.GameThreadEnvironment;

        public IReadOnlyList<GameComponent> Children => _children;

        /// <summary>Actions run once at the start of the next frame; awaiting it continues on the next frame.</summary>
        public NextFramePass NextFrameActionPass { get; } = new NextFramePass();

        /// <summary>Pulses driven once a frame; one-shot pulsers remove themselves.</summary>
        public List<IManualFramePulse> PulserPass { get; } = new List<IManualFramePulse>();

        public bool IsTerminated => GameState == GameState.Terminated;


        public static RectangleF GetCurrentProjection(Game game) => game.RenderSupport.DefaultProjectionState.Description.Planes;


        public bool CheckAccess()
        {
            SynchronizationContext context = GameThreadEnvironment?.SynchronizationContext;
            return context == null || SynchronizationContext.Current == context;
        }


        /// <summary>Runs the action on the game thread; the task completes when it has run.</summary>
        public Task MarshalAsync(Action action) => ContextMarshaller.MarshalAsync(GameThreadEnvironment, action);


        public void AddComponent(GameComponent component)
        {
            if (!_children.Contains(component))
            {
                _children.Add(component);
                component.Initialize();
            }
        }


        public bool RemoveComponent(GameComponent component) => _children.Remove(component);

        public bool HasComponent(GameComponent component) => _children.Contains(component);


        /// <summary>Starts the game: <see cref="OnInitialize"/> runs once.</summary>
        public void Initialize()
        {
            if (GameState != GameState.Created)
            {
                return;
            }

            OnInitialize();
            GameState = GameState.Running;
        }


        /// <summary>One frame: next-frame actions, pulses, component updates, then rendering.</summary>
        public void Tick(TimeSpan elapsed)
        {
            if (GameState != GameState.Running)
            {
                return;
            }

            _totalTime += elapsed;
            var gameTime = new GameTime(elapsed, _totalTime);
            float frameTime = (float) elapsed.TotalMilliseconds;

            Action[] nextFrameActions = NextFrameActionPass.ToArray();
            NextFrameActionPass.Clear();
            foreach (Action action in nextFrameActions)
            {
                action();
            }

            foreach (IManualFramePulse pulser in PulserPass.ToArray())
            {
                pulser.Pulsate(0, frameTime);
            }

            _framePulse.Pulsate(frameTime);
            OnUpdate(gameTime);
            OnRenderFrame(RenderContext);
        }


        public void Pause()
        {
            if (GameState != GameState.Running)
            {
                return;
            }

            GameState = GameState.Paused;
            OnPause();
            Paused?.Invoke();
        }


        public void Resume()
        {
            if (GameState != GameState.Paused)
            {
                return;
            }

            GameState = GameState.Running;
            OnResume();
            Resumed?.Invoke();
        }


        public void Terminate()
        {
            if (GameState == GameState.Terminated)
            {
                return;
            }

            GameState = GameState.Terminated;
            OnTerminate();
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        protected virtual void OnInitialize()
        {
        }


        protected virtual void OnUpdate(GameTime gameTime)
        {
            foreach (GameComponent component in _children.ToArray())
            {
                if (component.Active)
                {
                    component.Update(gameTime);
                }
            }
        }


        protected virtual void OnRenderFrame(RenderContext renderContext)
        {
        }


        protected virtual void OnPause()
        {
        }


        protected virtual void OnResume()
        {
        }


        protected virtual void OnTerminate()
        {
        }


        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (GameComponent component in _children.ToArray())
                {
                    component.Dispose();
                }

                _children.Clear();
            }
        }

        /// <summary>Queues the action on the game thread without waiting for it.</summary>
        public void Marshal(Action action) => MarshalAsync(action);
    }


    /// <summary>The game class of the third scene generation; the game derives from it.</summary>
    public abstract class GameV3 : Game
    {
        protected GameV3(IPlatform platform) : base(platform)
        {
        }


        public TextureFilter TextureFilter { get; set; } = TextureFilter.Linear;

        public TextureAddressMode TextureAddressMode { get; set; } = TextureAddressMode.Clamp;
    }
}
