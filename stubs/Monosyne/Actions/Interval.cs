// Stand-in for the Monosyne game engine: actions with a duration, their combinations, and the activator that runs them on a pulse.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Monosyne.Actions.Interval
{
    /// <summary>An action that lasts <see cref="DurationInMilliseconds"/>; it is done when that time has passed.</summary>
    public abstract class AbstractIntervalAction : AbstractAction
    {
        public float DurationInMilliseconds { get; set; }


        public float DurationInSeconds
        {
            get => DurationInMilliseconds / 1000f;
            set => DurationInMilliseconds = value * 1000f;
        }


        public virtual IReadOnlyList<AbstractAction> GetInnerActions() => new AbstractAction[0];

        public SequenceInterval ToSequenceIntervalAction() => new SequenceInterval(this);


        protected override bool Update(float elapsedTime, float lastUpdateTime) => elapsedTime >= DurationInMilliseconds;
    }


    /// <summary>Waits its duration and does nothing else.</summary>
    public class EmptyIntervalAction : AbstractIntervalAction
    {
        public EmptyIntervalAction()
        {
        }


        public EmptyIntervalAction(float durationInMilliseconds)
        {
            DurationInMilliseconds = durationInMilliseconds;
        }
    }


    /// <summary>Moves a value from <see cref="StartValue"/> to <see cref="EndValue"/> over the duration and raises <see cref="ValueChange"/> on each step.</summary>
    public class InterpolateIntervalAction<T> : AbstractIntervalAction
    {
        public event Action<T> ValueChange;


        public T StartValue { get; set; }

        public T EndValue { get; set; }

        public T Value { get; private set; }

        /// <summary>(start, end, amount 0..1) to value.</summary>
        public Func<T, T, float, T> InterpolateFunction { get; set; }

        /// <summary>Maps the time fraction 0..1 to the amount; linear when not set.</summary>
        public Func<float, float> TimeFunction { get; set; }


        public InterpolateIntervalAction<T> WithInterpolateFunction(Func<T, T, float, T> function)
        {
            InterpolateFunction = function;
            return this;
        }


        public InterpolateIntervalAction<T> WithTimeFunction(Func<float, float> function)
        {
            TimeFunction = function;
            return this;
        }


        public InterpolateIntervalAction<T> WithValues(T startValue, T endValue)
        {
            StartValue = startValue;
            EndValue = endValue;
            return this;
        }


        public InterpolateIntervalAction<T> WithAction(Action<T> action)
        {
            ValueChange += action;
            return this;
        }


        public InterpolateIntervalAction<T> WithParameters(float durationInMilliseconds, T startValue, T endValue, Func<T, T, float, T> function)
        {
            DurationInMilliseconds = durationInMilliseconds;
            StartValue = startValue;
            EndValue = endValue;
            InterpolateFunction = function;
            return this;
        }


        /// <summary>The same, with the action that takes each value.</summary>
        public InterpolateIntervalAction<T> WithParameters(float durationInMilliseconds, T startValue, T endValue, Func<T, T, float, T> function, Action<T> action)
        {
            WithParameters(durationInMilliseconds, startValue, endValue, function);
            return WithAction(action);
        }


        public override void Begin()
        {
            base.Begin();
            SetValue(StartValue);
        }


        protected override bool Update(float elapsedTime, float lastUpdateTime)
        {
            float fraction = DurationInMilliseconds <= 0 ? 1f : MathF.Min(1f, elapsedTime / DurationInMilliseconds);
            float amount = TimeFunction?.Invoke(fraction) ?? fraction;
            SetValue(fraction >= 1f ? EndValue : InterpolateFunction != null ? InterpolateFunction(StartValue, EndValue, amount) : EndValue);
            return fraction >= 1f;
        }


        private void SetValue(T value)
        {
            Value = value;
            ValueChange?.Invoke(value);
        }
    }


    /// <summary>Runs its interval actions one after another.</summary>
    public class SequenceInterval : Sequence
    {
        public SequenceInterval(params AbstractIntervalAction[] actions) : base(actions)
        {
        }


        public SequenceInterval(IEnumerable<AbstractIntervalAction> actions) : base(actions)
        {
        }
    }


    /// <summary>Runs its interval actions together.</summary>
    public class ParallelInterval : Parallel
    {
        public ParallelInterval(params AbstractIntervalAction[] actions) : base(actions)
        {
        }


        public ParallelInterval(IEnumerable<AbstractIntervalAction> actions) : base(actions)
        {
        }
    }


    /// <summary>Runs an action the given number of times (forever when the count is not positive).</summary>
    public class RepeatInterval : AbstractIntervalAction
    {
        private readonly int _count;
        private int _done;


        public RepeatInterval(AbstractIntervalAction action, int count = 0)
        {
            Action = action;
            _count = count;
        }


        public AbstractIntervalAction Action { get; }


        public override void Begin()
        {
            base.Begin();
            _done = 0;
            Action.Begin();
        }


        protected override bool Update(float elapsedTime, float lastUpdateTime)
        {
            if (!Action.Step(lastUpdateTime))
            {
                return false;
            }

            _done++;
            if (_count > 0 && _done >= _count)
            {
                return true;
            }

            Action.Begin();
            return false;
        }
    }


    /// <summary>An interval action that calls a function each step with the time fraction 0..1.</summary>
    public class TimedIntervalAction : AbstractIntervalAction
    {
        private readonly Action<float> _step;


        public TimedIntervalAction(float durationInMilliseconds, Action<float> step)
        {
            DurationInMilliseconds = durationInMilliseconds;
            _step = step;
        }


        /// <summary>Runs the action each step until it is done, and lasts at least the given time.</summary>
        public TimedIntervalAction(AbstractAction action, float durationInMilliseconds)
            : this(durationInMilliseconds, fraction => action.Step(0))
        {
        }


        protected override bool Update(float elapsedTime, float lastUpdateTime)
        {
            float fraction = DurationInMilliseconds <= 0 ? 1f : MathF.Min(1f, elapsedTime / DurationInMilliseconds);
            _step?.Invoke(fraction);
            return fraction >= 1f;
        }
    }


    /// <summary>Runs an action on a frame pulse: Start begins it and steps it each pulse until it is done, then raises Ended.</summary>
    public class ActionActivator : IDisposable
    {
        private readonly IFramePulse _framePulse;


        public ActionActivator(IFramePulse framePulse, AbstractAction action = null)
        {
            _framePulse = framePulse;
            Action = action;
        }


        public event Action Ended;


        public AbstractAction Action { get; set; }

        public bool Started { get; private set; }


        public void Start()
        {
            if (Started || Action == null)
            {
                return;
            }

            Started = true;
            Action.Begin();
            _framePulse.FramePulsate += OnFramePulsate;
        }


        public void Stop()
        {
            if (!Started)
            {
                return;
            }

            Started = false;
            _framePulse.FramePulsate -= OnFramePulsate;
        }


        /// <summary>Finishes the action at once.</summary>
        public void End()
        {
            Stop();
            Action?.End();
            Ended?.Invoke();
        }


        public void Dispose() => Stop();


        private void OnFramePulsate(float frameTime)
        {
            if (Action.Step(frameTime))
            {
                Stop();
                Ended?.Invoke();
            }
        }
    }
}
