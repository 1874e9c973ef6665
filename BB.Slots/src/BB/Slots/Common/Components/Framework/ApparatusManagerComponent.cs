/*
 * Keeps at most one apparatus flow component active at a time, plus a cache of components created
 * earlier, and switches between them on request. ActivateApparatus deactivates the current
 * component, then reattaches a cached component whose Ids contain the id and whose Apparatus.Model
 * still matches the data model; otherwise it builds a new controller. Either way it raises
 * ApparatusActivated through the aggregator. Deactivation records PreviousApparatusId, unhooks the
 * touch handler and drops the component from the cache only when disposing. UI state reads and
 * writes go to the cached component that owns the apparatus id. ActiveApparatus and
 * RunActiveApparatus need an active apparatus first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Commands;
using BB.Controllers;
using BB.MonosyneExt;
using BB.Slots.Common.Components.Loose;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Info;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Ui.Bottom;
using BB.Slots.Common.Ui.Bottom.States;
using BB.Slots.Common.Ui.Top;
using BB.Slots.Common.Ui.Top.States;

namespace BB.Slots.Common.Components.Framework
{
    internal class ApparatusManagerComponent : FrameworkSlotComponentBase, IApparatusManager, IBottomUiManager,
        ITopUiManager
    {
        private readonly
            ISlotDataModelsHolder 
            _dataModelHolder;

        private readonly MachineEventsAggregator _aggregator;
        private readonly ICreateControllerCommand _createControllerCommand;
        /// <summary>
        /// Components kept across activations; lookups take the first entry whose Ids contain the
        /// requested id.
        /// </summary>
        private readonly List<ApparatusFlowComponent> _apparatusCache;

        /// <summary>
        /// Null means no apparatus is active, and ActiveApparatus, RunActiveApparatus and
        /// DeactivateCurrentApparatus then throw NullReferenceException.
        /// </summary>
        private ApparatusFlowComponent _current;

        public ApparatusManagerComponent(
            ISlotDataModelsHolder dataModelHolder,
            MachineEventsAggregator aggregator,
            ICreateControllerCommand createControllerCommand)
        {
            // Stays -1 until the first deactivation.
            PreviousApparatusId = -1;
            _dataModelHolder = dataModelHolder;
            _aggregator = aggregator;
            _createControllerCommand = createControllerCommand;
            _apparatusCache = new List<ApparatusFlowComponent>();
        }

        public int PreviousApparatusId { get; private set; }
        public bool IsApparatusActive => _current != null;
        public IApparatus ActiveApparatus => _current.Apparatus;

        public virtual IApparatus ActivateApparatus(int id, bool disposePrevious)
        {
            // Activating the id that is already current does nothing, raises no events and just
            // returns the current apparatus.
            if (_current == null || _current.Apparatus.Id != id)
            {
                if (_current != null)
                {
                    DeactivateCurrentApparatus(disposePrevious);
                }

                var apparatus = _dataModelHolder.MachineDataModel.GetApparatus(id);

                // for start new apparatus component will be created
                // from cache it will be taken in other cases
                if (!TryGetComponent(id, out var apparatusComponent) || apparatusComponent.Apparatus.Model != apparatus)
                {
                    // A stale entry is removed as a controller with the dispose flag set and
                    // dropped from the cache before the replacement is created.
                    if (apparatusComponent != null)
                    {
                        RemoveController(apparatusComponent, true);
                        _apparatusCache.Remove(apparatusComponent);
                    }

                    apparatusComponent = _createControllerCommand.CreateAndAddController<ApparatusFlowComponent,
                        ApparatusFlowComponent.Parameters>(this, new ApparatusFlowComponent.Parameters
                    {
                        ApparatusId = id
                    });
                    _apparatusCache.Add(apparatusComponent);
                }
                else
                {
                    // for add exists controller
                    AddController(apparatusComponent);
                }
                
                // Subscribed on each activation; DeactivateCurrentApparatus unsubscribes, so a
                // reattached component does not get duplicate handlers.
                apparatusComponent.Apparatus.Touched += RaiseTouchEvent;

                _current = apparatusComponent;
                _aggregator.ApparatusActivated.Raise(_current.Apparatus);
            }

            return _current.Apparatus;
        }

        public void DeactivateCurrentApparatus(bool dispose)
        {
            // Captured before _current is cleared, because the cache lookup below needs it.
            PreviousApparatusId = _current.Apparatus.Id;
            _current.Apparatus.Touched -= RaiseTouchEvent;

            var fromApparatus = _current.Apparatus;
            _aggregator.ApparatusDeactivated.Raise(fromApparatus);
            RemoveController(_current, dispose);

            if (dispose)
            {
                // Without dispose the component stays cached, so the next activation of this id
                // reattaches it through AddController.
                _apparatusCache.Remove(GetComponent(PreviousApparatusId));
            }

            _current = null;
        }

        public void RunActiveApparatus()
        {
            _current.Run();
            _aggregator.ApparatusRun.Raise(_current.Apparatus);
        }

        private void RaiseTouchEvent()
        {
            _aggregator.ApparatusTouched.Raise();
        }

        protected override void OnDispose()
        {
            // Disposes every cached component, including those not currently attached as
            // controllers.
            foreach (var apparatus in _apparatusCache)
            {
                apparatus.DisposeIfNotNull();
            }
        }

        #region UI

        /// <summary>
        /// GetComponent uses First, so this and the other UI methods throw
        /// InvalidOperationException when no cached component owns the apparatus id.
        /// </summary>
        public BottomUiState CopyActualBottomUiState(IApparatus apparatus)
        {
            return GetComponent(apparatus.Id).ActualBottomUiState;
        }

        public TopUiState CopyActualTopUiState(IApparatus apparatus)
        {
            return GetComponent(apparatus.Id).ActualTopUiState;
        }

        public void UpdateTopUiState(IApparatus apparatus, TopUiState state)
        {
            GetComponent(apparatus.Id).UpdateUiState(state);
        }

        public void UpdateBottomUiState(IApparatus apparatus, BottomUiState state)
        {
            GetComponent(apparatus.Id).UpdateUiState(state);
        }

        #endregion

        #region Cache

        /// <summary>
        /// Used for activation, where a missing entry is expected and leads to creating a
        /// component.
        /// </summary>
        private bool TryGetComponent(int id, out ApparatusFlowComponent apparatus)
        {
            apparatus = _apparatusCache.FirstOrDefault(a => a.Ids.Contains(id));
            return apparatus != null;
        }

        private ApparatusFlowComponent GetComponent(int id)
        {
            return _apparatusCache.First(a => a.Ids.Contains(id));
        }

        #endregion
    }
}
