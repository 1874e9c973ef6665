/*
 * Keeps the active apparatus's personal progressive in step with the repository, the active bet
 * and apparatus switches, and registers the version 2 flow nodes and processor. The repository
 * subscription lasts from initialization to disposal, while the machine events and bet handler
 * last only from start to stop. Updates from the repository or from a bet change are held back
 * while a spin runs, as tracked by _isSpinning. An apparatus activation updates progress even
 * during a spin.
 */
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Processors;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services;
using BB.Slots.Common.Reels;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Components
{
    internal class PersonalProgressiveV2ModuleComponent : ModuleComponentBase
    {
        private readonly IBettingManager _bettingManager;
        private readonly IApparatusManager _apparatusManager;
        private readonly MachineEventsAggregator _eventsAggregator;
        private readonly IPersonalProgressiveV2DataRepository _dataRepository;

        /// <summary>
        /// True between SpinStarted and SpinStopped. While it is set, repository and bet updates
        /// are skipped, so the progress shown during a spin is not replaced.
        /// </summary>
        private bool _isSpinning;

        public PersonalProgressiveV2ModuleComponent(
            IBettingManager          bettingManager,
            IApparatusManager        apparatusManager,
            MachineEventsAggregator  eventsAggregator,
            IReelsFlowRegistrator    flowRegistrator,
            IPersonalProgressiveV2DataRepository dataRepository,
            IFlowProcessorsRegistrator processorsRegistrator)
            : base(flowRegistrator, processorsRegistrator)
        {
            _bettingManager = bettingManager;
            _apparatusManager = apparatusManager;
            _eventsAggregator = eventsAggregator;
            _dataRepository = dataRepository;
        }
        protected override void InitializeModule()
        {
            _dataRepository.ProgressUpdated += DataRepositoryOnProgressUpdated;
        }

        protected override void StartModule()
        {
            _eventsAggregator.ApparatusActivated.Subscribe(UpdateProgress);
            _eventsAggregator.SpinStarted.Subscribe(SpinOnStarted);
            _eventsAggregator.SpinStopped.Subscribe(SpinOnStopped);
            _bettingManager.BetChanged += OnBetChanged;

            // An apparatus that is already active at start gets no activation event, so its
            // progress is applied here.
            if (_apparatusManager.IsApparatusActive)
            {
                UpdateProgress(_apparatusManager.ActiveApparatus);
            }
        }

        protected override void StopModule()
        {
            _eventsAggregator.ApparatusActivated.Unsubscribe(UpdateProgress);
            _eventsAggregator.SpinStarted.Unsubscribe(SpinOnStarted);
            _eventsAggregator.SpinStopped.Unsubscribe(SpinOnStopped);
            _bettingManager.BetChanged -= OnBetChanged;
        }

        protected override void DisposeModule()
        {
            _dataRepository.ProgressUpdated -= DataRepositoryOnProgressUpdated;
        }

        private void DataRepositoryOnProgressUpdated()
        {
            // Skipped updates are not queued; only the next repository update, bet change or
            // activation refreshes the view.
            if (_apparatusManager.IsApparatusActive && !_isSpinning)
            {
                UpdateProgress(_apparatusManager.ActiveApparatus);
            }
        }

        private void UpdateProgress(IApparatus apparatus)
        {
            // Nothing is applied if the repository has no progress or the apparatus has no
            // progressive view in its back group.
            if (_dataRepository.HasPersonalProgress && apparatus.BackGroup.PersonalProgressiveView != null)
            {
                // Progress is fetched per apparatus id and bet index, so changing the bet can
                // select different progress.
                var progressV2 = _dataRepository.GetPersonalProgress(apparatus.Id, _bettingManager.ActiveBet.Index);
                apparatus.SetPersonalProgress(progressV2);
            }
        }
        protected override void RegisterFlow()
        {
            RegisterNode<PersonalProgressiveV2ApplyNode, EmptyNodeResult>(PersonalProgressiveV2ApplyNode.TaskSource);
            RegisterNode<PersonalProgressiveV2RemoveNode, EmptyNodeResult>(PersonalProgressiveV2RemoveNode.TaskSource);
            RegisterNode<PersonalProgressivV2LevelUpdateNode, EmptyNodeResult>(PersonalProgressivV2LevelUpdateNode.TaskSource);
        }

        private void SpinOnStarted()
        {
            _isSpinning = true;
        }

        private void SpinOnStopped()
        {
            _isSpinning = false;
        }

        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
            processorsRegistrator.AppendProcessor<PersonalProgressiveV2Processor>();
        }

        private void OnBetChanged(SpinBet bet)
        {
            // A bet change reuses the repository handler, so it goes through the same apparatus
            // and spin checks.
            DataRepositoryOnProgressUpdated();
        }
    }
}
