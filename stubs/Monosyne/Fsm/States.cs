// Stand-in for the Monosyne game engine: hierarchic state machine (states, transitions, events).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Events;

namespace Monosyne.Fsm
{
    /// <summary>
    /// States form a tree through ParentState, whose setter moves a state from its old parent's
    /// children to the new parent's. SendEvent runs synchronously: it passes the event down to the
    /// active children, then enters any inactive child whose id equals the event name after exiting
    /// that child's active siblings, and then, if this state is active, follows the first
    /// transition whose test accepts the event by exiting, starting the transition action and
    /// entering the target. DoEntering raises its callbacks in a fixed order and leaves the state
    /// Entered, while DoExit exits the active children before the state itself. The async senders
    /// return an already completed task, a FinalState without a frame pulse waits in real time, and
    /// a placeholder machine creates an empty state for a non-null id it cannot find.
    /// </summary>
    public enum StateStatus
    {
        Inactive,
        Entering,
        Entered,
        Current,
        Exited,
        Deactivated,
        Completed
    }


    /// <summary>
    /// A state with child states. An event sent to a state goes to its active children first; a
    /// transition whose test accepts it moves from its source to its target state.
    /// </summary>
    public abstract class BaseState
    {
        private readonly List<AbstractState> _children = new List<AbstractState>();
        private readonly List<AbstractTransition> _transitions = new List<AbstractTransition>();
        private AbstractState _parentState;


        protected BaseState(string id = null)
        {
            Id = id;
        }


        public event Action EnterActionDone;

        public event Action<Event> EventPosted;


        public string Id { get; set; }

        public StateStatus Status { get; protected set; }

        /// <summary>Raised when the state starts entering, before its enter action.</summary>
        public event Action Entering;

        /// <summary>Raised once the state has entered.</summary>
        public event Action Entered;

        public bool IsActive => Status != StateStatus.Inactive && Status != StateStatus.Exited;

        public IFramePulse FramePulse { get; set; }

        public AbstractIntervalAction EnterAction { get; set; }

        public IReadOnlyList<AbstractState> Children => _children;

        public IReadOnlyList<AbstractState> States => _children;

        public IReadOnlyList<AbstractTransition> Transitions => _transitions;


        public AbstractState ParentState
        {
            get => _parentState;
            set
            {
                _parentState?._children.Remove((AbstractState) this);
                _parentState = value;
                value?._children.Add((AbstractState) this);
            }
        }


        public void AddState(AbstractState state) => state.ParentState = (AbstractState) this;

        public void AddTransition(AbstractTransition transition) => _transitions.Add(transition);


        public AbstractState FindStateById(string id)
        {
            if (Id == id)
            {
                return this as AbstractState;
            }

            return _children.Select(c => c.FindStateById(id)).FirstOrDefault(s => s != null) ?? (this as StateMachine)?.AddPlaceholderState(id);
        }

        public T FindStateById<T>(string id) where T : AbstractState => FindStateById(id) as T;

        public IEnumerable<T> FindAllStatesById<T>(string id) where T : AbstractState
        {
            if (Id == id && this is T self)
            {
                yield return self;
            }

            foreach (T state in _children.SelectMany(c => c.FindAllStatesById<T>(id)))
            {
                yield return state;
            }
        }


        public IEnumerable<AbstractState> GetActiveStates()
        {
            foreach (AbstractState child in _children.Where(c => c.IsActive))
            {
                yield return child;
                foreach (AbstractState state in child.GetActiveStates())
                {
                    yield return state;
                }
            }
        }


        public void SendEvent(string name) => SendEvent(new ParamEvent<string>(name));


        public virtual void SendEvent(Event e)
        {
            EventPosted?.Invoke(e);
            foreach (AbstractState child in _children.Where(c => c.IsActive).ToList())
            {
                child.SendEvent(e);
            }

            foreach (AbstractState child in _children.ToList())
            {
                if (child.Id != null && child.Id == e.Name && !child.IsActive)
                {
                    foreach (AbstractState other in _children.Where(c => c != child && c.IsActive).ToList())
                    {
                        other.DoExit(e);
                    }

                    child.DoEntering(e);
                }
            }

            AbstractTransition transition = _transitions.FirstOrDefault(t => t.EventTest(e));
            if (transition != null && IsActive)
            {
                DoExit(e);
                transition.Action?.Begin();
                transition.TargetState?.DoEntering(e);
            }
        }


        public Task SendEventAsync(string name)
        {
            SendEvent(name);
            return Task.CompletedTask;
        }


        public Task SendEventAsync(Event e)
        {
            SendEvent(e);
            return Task.CompletedTask;
        }


        public void Start() => DoEntering(null);

        public void Stop() => DoExit(null);


        public void Restart()
        {
            Stop();
            Start();
        }


        public void DoEntering() => DoEntering(null);


        public void DoEntering(Event e)
        {
            Status = StateStatus.Entering;
            OnEntering(e);
            Entering?.Invoke();
            EnterAction?.Begin();
            Status = StateStatus.Entered;
            OnEntered(e);
            Entered?.Invoke();
            EnterActionDone?.Invoke();
        }


        public void DoExit(Event e)
        {
            foreach (AbstractState child in _children.Where(c => c.IsActive).ToList())
            {
                child.DoExit(e);
            }

            Status = StateStatus.Exited;
            OnExit(e);
        }


        protected virtual void OnEntering(Event e)
        {
        }


        protected virtual void OnEntered(Event e)
        {
        }


        protected virtual void OnExit(Event e)
        {
        }
    }


    public abstract class AbstractState : BaseState
    {
        protected AbstractState(string id = null) : base(id)
        {
        }


        public event Action Exited;


        protected override void OnExit(Event e)
        {
            base.OnExit(e);
            Exited?.Invoke();
        }
    }


    /// <summary>All child states are active together.</summary>
    public class ParallelState : AbstractState
    {
        public ParallelState(string id = null) : base(id)
        {
        }
    }


    /// <summary>One child state is active at a time.</summary>
    public class ExclusiveState : AbstractState
    {
        public ExclusiveState(string id = null) : base(id)
        {
        }
    }


    /// <summary>A state that ends the flow: it raises Finished when it is done.</summary>
    public class FinalState : AbstractState
    {
        public FinalState(string id) : base(id)
        {
        }


        public event Action Finished;

        public event Action Exited;


        public void DoFinish()
        {
            Status = StateStatus.Completed;
            Finished?.Invoke();
        }


        /// <summary>Waits the given milliseconds of the state's frame pulse (or of real time without one).</summary>
        public Task Wait(float milliseconds)
        {
            return FramePulse == null ? Task.Delay(TimeSpan.FromMilliseconds(milliseconds)) : GameTimer.Wait(milliseconds, FramePulse);
        }


        protected override void OnExit(Event e)
        {
            base.OnExit(e);
            Exited?.Invoke();
        }


        /// <summary>Waits the given milliseconds of the given frame pulse.</summary>
        public Task Wait(float milliseconds, IFramePulse framePulse, System.Threading.CancellationToken token = default)
        {
            return GameTimer.Wait(milliseconds, framePulse, token);
        }
    }


    /// <summary>Moves from the source state to the target state when its test accepts an event.</summary>
    public abstract class AbstractTransition
    {
        protected AbstractTransition(AbstractState targetState, BaseState sourceState)
        {
            TargetState = targetState;
            SourceState = sourceState;
        }


        public AbstractState TargetState { get; }

        public BaseState SourceState { get; }

        public AbstractIntervalAction Action { get; set; }

        public abstract bool EventTest(Event e);
    }


    /// <summary>The root state machine of a control node.</summary>
    public class StateMachine : ParallelState
    {
        public StateMachine(IFramePulse framePulse) : base("root")
        {
            FramePulse = framePulse;
        }


        /// <summary>Whether this is the machine of a blank placeholder control (DECISIONS rule 7): it answers a looked-up state it lacks with a new empty one.</summary>
        public bool IsPlaceholder { get; set; }


        internal AbstractState AddPlaceholderState(string id)
        {
            if (!IsPlaceholder || id == null)
            {
                return null;
            }

            var state = new ExclusiveState(id) { FramePulse = FramePulse, EnterAction = new EmptyIntervalAction() };
            AddState(state);
            return state;
        }
    }
}
