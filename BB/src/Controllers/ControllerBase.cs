/*
 * Base for a tree of controllers that moves each node through Created, Initialized, Starting,
 * Running, Stopped and Disposed. Initialize, Start, Stop and Dispose drive the subclass hooks and
 * the same step on child controllers. Stop cancels a per-run token that async work and result
 * waits observe. Events bubble from a child up through Parent until some HandleEvent returns true,
 * or dive from a parent down through running children. Async events go to a per-controller handler
 * that serializes them by type and is disposed together with the controller.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.MemoryTracking;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using XLog;

namespace BB.Controllers
{
    public abstract class ControllerBase : IDisposable, IDisposed
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(ControllerBase));

        public bool IsDisposed { get; private set; }

        private readonly List<ControllerBase> _childControllers = new List<ControllerBase>();
        private readonly string _controllerName;
        /// <summary>
        /// Replaced by a new source on each Start, so a controller restarted after Stop gets an
        /// uncanceled token; it is null until the first Start.
        /// </summary>
        private CancellationTokenSource _stopToken;
        /// <summary>
        /// Created in Initialize and canceled in Dispose, so DisposeToken may only be read after
        /// Initialize.
        /// </summary>
        private CancellationTokenSource _disposeToken;
        private IAsyncEventsHandler _asyncEventsHandler;
        private ControllerState _state;

        protected ContainerNode Canvas;
        /// <summary>
        /// Set by AddController and cleared by RemoveController; a null Parent marks the root,
        /// where bubbling ends.
        /// </summary>
        public ControllerBase Parent;

        protected ControllerBase()
        {
            State = ControllerState.Created;
            _controllerName = GetType().Name;
        }

        public ControllerState State
        {
            get { return _state; }
            private set
            {
                // The observer hears only real changes and only when lifecycle logging is on; it
                // is called before the field is written, so State still returns the old value
                // during the callback.
                if (ShouldLogLifecycle && value != _state)
                {
                    StateObserver?.StateChanged(this, value);
                }
                _state = value;
            }
        }

        public IViewContext ViewContext { get; protected set; }

        public IControllerStateObserver StateObserver { get; protected set; }

        protected virtual bool ShouldLogLifecycle => true;

        public CancellationToken StopToken
        {
            get
            {
                // In these two states no Start has created a token source yet; after Stop the
                // already canceled token is still returned.
                if (State == ControllerState.Created || State == ControllerState.Initialized)
                {
                    throw new InvalidOperationException("Controller should be started before getting StopToken");
                }

                return _stopToken.Token;
            }
        }

        /// <summary>
        /// Reads StopToken, so it throws before the first Start.
        /// </summary>
        protected bool IsControllerAlive => !StopToken.IsCancellationRequested;

        protected bool IsControllerDead => !IsControllerAlive;

        protected CancellationToken DisposeToken => _disposeToken.Token;

        /// <summary>
        /// When true, ControllerBuilder.BuildAsync initializes on the calling thread instead of
        /// through TaskUtils.Run.
        /// </summary>
        public virtual bool HasFastInitialization => false;

        public void Dispose()
        {
            // A Running controller is stopped first, which leaves it in Stopped so that the
            // release block below runs.
            if (State == ControllerState.Running)
            {
                Stop();
            }

            // Only Initialized or Stopped controllers release resources; from Created, Starting or
            // Disposed the block is skipped, so a second Dispose only sets IsDisposed again.
            if (State == ControllerState.Initialized || State == ControllerState.Stopped)
            {
                if (ShouldLogLifecycle)
                {
                    Log.Trace("Disposing '" + _controllerName + "'");
                }

                // Iterates a snapshot so the loop is not broken if the child list changes while a
                // child is disposed.
                foreach (var controller in _childControllers.ToArray())
                {
                    controller.Dispose();
                }
                // DisposeToken users are signalled before OnDispose runs.
                _disposeToken.Cancel();
                _asyncEventsHandler.DisposeIfNotNull();
                OnDispose();

                State = ControllerState.Disposed;
            }

            // Set on every path, including those that skipped the release block.
            IsDisposed = true;
        }

        public void Initialize()
        {
            if (State != ControllerState.Created)
            {
                throw new InvalidOperationException("Initialized called from non-'Created' state");
            }

            // The dispose token exists from here on, so OnInitialize can already use DisposeToken.
            _disposeToken = new CancellationTokenSource();

            if (ShouldLogLifecycle)
            {
                Log.Trace("Initializing '" + _controllerName + "'");
            }

            // Created before OnInitialize so subclass setup can use HandleAsyncEvent; subclasses
            // choose the handler by overriding CreateAsyncEventsHandler.
            _asyncEventsHandler = CreateAsyncEventsHandler();

            OnInitialize();

            // Children added during OnInitialize are initialized after the parent's own setup;
            // children already past Created are left as they are.
            foreach (var childController in _childControllers)
            {
                if (childController.State == ControllerState.Created)
                {
                    childController.Initialize();
                }
            }

            // Reached only if OnInitialize and every child succeeded; an exception leaves State at
            // Created.
            State = ControllerState.Initialized;
        }

        public void Start()
        {
            // Initialize must have run; restarting from Stopped is allowed and goes through the
            // block below with a new stop token.
            if (State == ControllerState.Created || State == ControllerState.Disposed)
            {
                throw new InvalidOperationException("Controller should be initialized before adding");
            }

            // Calls while Starting or Running have no effect, so AddController can call Start on a
            // child that is already running.
            if (State != ControllerState.Running && State != ControllerState.Starting)
            {
                _stopToken = new CancellationTokenSource();

                if (ShouldLogLifecycle)
                {
                    Log.Info("Starting '" + _controllerName + "'");
                }

                State = ControllerState.Starting;

                // OnStart runs before any child starts, so the parent's setup is in place when
                // children begin.
                OnStart();

                foreach (var childController in _childControllers.ToArray())
                {
                    childController.Start();
                    // If OnStart or a child's Start has changed this controller's state, for
                    // instance by stopping it, the remaining children are left unstarted.
                    if (State != ControllerState.Starting)
                    {
                        break;
                    }
                }

                // Only an uninterrupted start ends in Running; a controller stopped during start
                // stays Stopped.
                if(State == ControllerState.Starting)
                {
                    State = ControllerState.Running;
                }
            }
        }

        public void Stop()
        {
            switch (State)
            {
                case ControllerState.Created:
                    throw new InvalidOperationException("Controller can not be stopped from current state");
                // Stopping in the middle of Start is allowed but logged as a warning, then takes
                // the same path as Running.
                case ControllerState.Starting:
                    if (ShouldLogLifecycle)
                    {
                        Log.Warn("Stopping '" + _controllerName + "' in Starting state");
                    }
                    goto case ControllerState.Running;
                case ControllerState.Running:
                    if (ShouldLogLifecycle)
                    {
                        Log.Info("Stopping '" + _controllerName + "'");
                    }
                    // Canceled before children stop and before OnStop, so pending waits and queued
                    // async handlers observe the stop first.
                    _stopToken.Cancel();

                    foreach (var childController in _childControllers.ToArray())
                    {
                        if (childController.State == ControllerState.Running || childController.State == ControllerState.Starting)
                        {
                            childController.Stop();
                        }
                    }
                    // OnStop runs only after every running or starting child has stopped.
                    OnStop();

                    State = ControllerState.Stopped;
                    break;
                // Initialized, Stopped and Disposed make Stop a no-op.
                default:
                    break;
            }
        }

        /// <summary>
        /// A child added to a running parent starts at once and must already be initialized, since
        /// Start throws from Created; otherwise it starts with the parent's next Start.
        /// </summary>
        public void AddController(ControllerBase controller)
        {
            controller.Parent = this;
            _childControllers.Add(controller);
            if (State == ControllerState.Running)
            {
                controller.Start();
            }
        }

        /// <summary>
        /// Stops, optionally disposes, detaches and forgets the child; Stop throws for a child
        /// still in Created, and the return value is false if the child was not in this list even
        /// though it was stopped.
        /// </summary>
        public bool RemoveController(ControllerBase controller, bool dispose = true)
        {
            controller.Stop();
            if (dispose)
            {
                controller.Dispose();
            }
            controller.Parent = null;
            return _childControllers.Remove(controller);
        }

        /// <summary>
        /// The map panel's form (releaseTouches:); nothing here holds the removed controller's touches, so it is
        /// removed as above.
        /// </summary>
        public bool RemoveController(ControllerBase controller, bool releaseTouches, bool dispose = true)
        {
            return RemoveController(controller, dispose);
        }

        /// <summary>
        /// ControllerExtensions' waits and async dispatch under the names controllers call without `this.`.
        /// </summary>
        public Task WaitForResultAsync(ControllerWithResultBase executingController) => ControllerExtensions.WaitForResultAsync(this, executingController);

        public Task WaitForResultAsync<T>(ControllerWithResultBase<T> executingController) => ControllerExtensions.WaitForResultAsync(this, executingController);

        public Task DispatchAsyncEventAsync(IAsyncEvent e) => ControllerExtensions.DispatchAsyncEventAsync(this, e);

        public void RemoveIfNotNull(ControllerBase controllerToRemove, bool dispose = true) => ControllerExtensions.RemoveIfNotNull(this, controllerToRemove, dispose);

        /// <summary>
        /// Starting counts as live here, unlike in DispatchDivingEvent, so events raised during
        /// OnStart are handled.
        /// </summary>
        public void DispatchBubblingEvent(IEvent e)
        {
            if (State != ControllerState.Running && State != ControllerState.Starting)
            {
                if (ShouldLogLifecycle)
                {
                    Log.Trace($"Ignore event '{e.GetType().Name}' by '{_controllerName}' in state '{State}'");
                }
                // An ignored async event is completed so that whoever awaits it is released.
                var asyncEvent = e as IAsyncEvent;
                asyncEvent?.Complete();
                return;
            }

            var eventHandled = HandleEvent(e);
            if (!eventHandled)
            {
                // An event this controller did not handle moves on to the parent.
                BubbleEvent(e);
            }
            else
            {
                if (ShouldLogLifecycle)
                {
                    Log.Trace("Handled event '" + e.GetType().Name + "' by '" + _controllerName + "'");
                }
            }
        }

        public void DispatchDivingEvent(IEvent e)
        {
            // Async events are rejected here; only the bubbling path routes and completes them.
            if (e is IAsyncEvent)
            {
                throw new InvalidOperationException("Diving of async event is restricted: " + e.GetType().Name);
            }
            // Diving requires Running; a controller that is still Starting ignores the event.
            if (State != ControllerState.Running)
            {
                if (ShouldLogLifecycle)
                {
                    Log.Trace($"Ignore event '{e.GetType().Name}' by '{_controllerName}' in state '{State}'");
                }
                return;
            }

            // The return value is ignored: children receive the event even when this controller
            // handled it.
            HandleEvent(e);

            // Children are visited from the most recently added back to the first.
            for (var index = _childControllers.Count - 1; index >= 0; index--)
            {
                var child = _childControllers[index];
                child.DispatchDivingEvent(e);
            }
        }

        public void SetCanvas(ContainerNode canvas)
        {
            Canvas = canvas;
        }

        public void SetViewContext(IViewContext viewContext)
        {
            ViewContext = viewContext;
            OnViewContextChanged(viewContext);
        }

        /// <summary>
        /// Returns this for chaining; only transitions after this call reach the observer.
        /// </summary>
        public ControllerBase WithStateObserver(IControllerStateObserver stateObserver)
        {
            StateObserver = stateObserver;
            return this;
        }

        protected abstract void OnInitialize();

        protected abstract void OnStart();

        protected abstract void OnStop();

        protected abstract void OnDispose();

        protected virtual IAsyncEventsHandler CreateAsyncEventsHandler()
        {
            return new AsyncEventsHandler();
        }

        protected virtual bool HandleEvent(IEvent e)
        {
            return false;
        }

        protected void HandleAsyncEvent<T>(T e, Func<T, Task> funcOfTask) where T : IAsyncEvent
        {
            // Passes StopToken, so calling before the first Start throws, and a Stop cancels
            // handlers still waiting for their turn in the queue.
            _asyncEventsHandler.HandleEvent(e, funcOfTask, StopToken);
        }

        /// <summary>
        /// The old controller is stopped and disposed before the new one is added; either argument
        /// may be null.
        /// </summary>
        protected void RemoveAndAdd(ControllerBase oldController, ControllerBase newController)
        {
            if (oldController != null)
            {
                RemoveController(oldController);
            }
            if (newController != null)
            {
                AddController(newController);
            }
        }

        protected virtual void OnViewContextChanged(IViewContext viewContext)
        {
        }

        private void BubbleEvent(IEvent e)
        {
            if (Parent != null)
            {
                if (ShouldLogLifecycle)
                {
                    Log.Trace("Passing event '" + e.GetType().Name + "' to parent " + Parent.GetType().Name);
                }
                Parent.DispatchBubblingEvent(e);
            }
            else
            {
                if (ShouldLogLifecycle)
                {
                    Log.Warn("Event '" + e.GetType().Name + "' is unprocessed");
                }
                // At the root an unhandled ordinary event is only logged, but an async event
                // throws, because nothing would complete it.
                if (e is IAsyncEvent)
                {
                    throw new InvalidOperationException("Unprocessed async event: " + e.GetType().Name);
                }
            }
        }

        /// <summary>
        /// The Facelift HUD's form of ControllerExtensions.WaitForResult, called without a receiver.
        /// </summary>
        protected void WaitForResult<TResult>(ControllerWithResultBase<TResult> executingController, Func<ControllerBase, TResult, Task> processTaskFunc)
        {
            ControllerExtensions.WaitForResult(this, executingController, processTaskFunc);
        }
    }
}
