// Stand-in for the Monosyne game engine: actions that run over frames (begin, step each frame, finish, raise Done).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Monosyne.Actions.Interval;

namespace Monosyne.Actions
{
    /// <summary>
    /// Something that runs over frames. <see cref="Begin"/> starts it, each <see cref="Step"/> passes
    /// the frame time (scaled by <see cref="TimeScale"/>) to <see cref="Update"/>, and when Update
    /// says it is finished the action ends and raises <see cref="Done"/>.
    /// </summary>
    public abstract class AbstractAction
    {
        public event Action Beginning;

        public event Action Done;


        public bool IsDone { get; private set; }

        public bool IsStarted { get; private set; }

        public float TimeScale { get; set; } = 1f;

        /// <summary>Milliseconds since Begin.</summary>
        public float ElapsedTime { get; private set; }


        public virtual void Begin()
        {
            IsStarted = true;
            IsDone = false;
            ElapsedTime = 0;
            Beginning?.Invoke();
        }


        /// <summary>Runs one frame of the action; returns whether it is done.</summary>
        public bool Step(float frameTime)
        {
            if (IsDone)
            {
                return true;
            }

            if (!IsStarted)
            {
                Begin();
            }

            float scaled = frameTime * TimeScale;
            ElapsedTime += scaled;
            if (Update(ElapsedTime, scaled))
            {
                End();
            }

            return IsDone;
        }


        public virtual void End()
        {
            if (IsDone)
            {
                return;
            }

            IsDone = true;
            IsStarted = false;
            Done?.Invoke();
        }


        /// <summary>This action and then the next one.</summary>
        public Sequence Then(AbstractAction next) => new Sequence(this, next);


        /// <summary>Advances the action: total time since Begin and this frame's time, both in milliseconds. Returns true when finished.</summary>
        protected virtual bool Update(float elapsedTime, float lastUpdateTime) => true;


        internal bool UpdateInternal(float elapsedTime, float lastUpdateTime) => Update(elapsedTime, lastUpdateTime);
    }


    /// <summary>Calls a function and finishes.</summary>
    public class FuncAction : AbstractIntervalAction
    {
        private bool _called;


        /// <summary>
        /// An action calling <paramref name="action"/>. With <paramref name="once"/> it is called on
        /// the first run only; the other flags are accepted and change nothing here.
        /// </summary>
        public FuncAction(Action action, bool once = false, bool applyStrongType = false, bool throwException = false, bool immediate = false)
        {
            Action = action;
            Once = once;
        }


        public bool Once { get; }

        protected Action Action { get; }


        protected virtual void DoFunction() => Action?.Invoke();


        protected override bool Update(float elapsedTime, float lastUpdateTime)
        {
            if (!Once || !_called)
            {
                _called = true;
                DoFunction();
            }

            return true;
        }
    }


    /// <summary>Calls a function once and finishes, like <see cref="FuncAction"/>; the flags change nothing here.</summary>
    public class FuncIntervalAction : FuncAction
    {
        public FuncIntervalAction(Action action, bool dontWait = false, bool executeWhenOff = false, bool isInterruptible = false) : base(action)
        {
        }
    }


    /// <summary>Runs its actions one after another.</summary>
    public class Sequence : AbstractIntervalAction, IEnumerable<AbstractAction>
    {
        private readonly List<AbstractAction> _actions;
        private int _current;


        public Sequence(params AbstractAction[] actions) : this((IEnumerable<AbstractAction>) actions)
        {
        }


        public Sequence(IEnumerable<AbstractAction> actions)
        {
            _actions = actions.Where(a => a != null).ToList();
        }


        /// <summary>A sequence of one Parallel (given alone it is not taken as the list of its children).</summary>
        public Sequence(Parallel action) : this(new AbstractAction[] { action })
        {
        }


        public void Add(AbstractAction action) => _actions.Add(action);

        public SequenceInterval AsInterval() => new SequenceInterval(_actions.OfType<AbstractIntervalAction>());

        public override IReadOnlyList<AbstractAction> GetInnerActions() => _actions;


        public override void Begin()
        {
            base.Begin();
            _current = 0;
            if (_actions.Count > 0)
            {
                _actions[0].Begin();
            }
        }


        protected override bool Update(float elapsedTime, float lastUpdateTime)
        {
            while (_current < _actions.Count)
            {
                AbstractAction action = _actions[_current];
                if (!action.IsStarted && !action.IsDone)
                {
                    action.Begin();
                }

                if (!action.Step(lastUpdateTime))
                {
                    return false;
                }

                _current++;
                if (_current < _actions.Count)
                {
                    _actions[_current].Begin();
                }

                lastUpdateTime = 0;
            }

            return true;
        }


        public IEnumerator<AbstractAction> GetEnumerator() => _actions.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }


    /// <summary>Runs its actions together; done when all are.</summary>
    public class Parallel : AbstractIntervalAction, IEnumerable<AbstractAction>
    {
        private readonly List<AbstractAction> _actions;


        public Parallel(params AbstractAction[] actions) : this((IEnumerable<AbstractAction>) actions)
        {
        }


        public Parallel(IEnumerable<AbstractAction> actions)
        {
            _actions = actions.Where(a => a != null).ToList();
        }


        public void Add(AbstractAction action) => _actions.Add(action);

        public override IReadOnlyList<AbstractAction> GetInnerActions() => _actions;


        public override void Begin()
        {
            base.Begin();
            foreach (AbstractAction action in _actions)
            {
                action.Begin();
            }
        }


        protected override bool Update(float elapsedTime, float lastUpdateTime)
        {
            bool done = true;
            foreach (AbstractAction action in _actions)
            {
                done &= action.Step(lastUpdateTime);
            }

            return done;
        }


        public IEnumerator<AbstractAction> GetEnumerator() => _actions.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
