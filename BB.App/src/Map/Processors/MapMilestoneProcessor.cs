/*
 * Creates, refreshes and releases the milestone views of a map section. Initialization walks the
 * section's milestone ids. For each id with data, it takes a view from the content factory,
 * initializes it, fills it through Update and attaches it. Deinitialization strips every milestone
 * view from the section and returns each one to the factory. Update copies state, objective and
 * progress from the view model provider onto a view.
 */
using BB.App.Map.Assets;
using BB.App.Map.Views;
using BB.Assets;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.MapMilestones;
using BB.Features.MapMilestones.Models;
using Monosyne.Dev;

namespace BB.App.Map.Processors
{
    public class MapMilestoneProcessor : IMapMilestoneProcessor
    {
        private readonly IMapContentFactory _contentFactory;
        private readonly IMapMilestonesDataFacade _mapMilestonesDataFacade;
        private readonly IMapMilestoneViewModelProvider _mapMilestoneViewModelProvider;
        private readonly IErrorHandler _errorHandler;

        public MapMilestoneProcessor(IMapContentFactory contentFactory, IMapMilestonesDataFacade mapMilestonesDataFacade,
            IMapMilestoneViewModelProvider mapMilestoneViewModelProvider, IErrorHandler errorHandler)
        {
            _contentFactory = contentFactory;
            _mapMilestonesDataFacade = mapMilestonesDataFacade;
            _errorHandler = errorHandler;
            _mapMilestoneViewModelProvider = mapMilestoneViewModelProvider;
        }

        public void InitializeSectionMilestones(IMapSectionView sectionView)
        {
            // Each id is handled on its own, so a missing one does not stop the loop.
            foreach (int milestoneId in sectionView.MilestoneIds)
            {
                if (_mapMilestonesDataFacade.IsMilestoneDataAvailable(milestoneId))
                {
                    var view = _contentFactory.TakeMapMilestone();
                    // The view is initialized and filled before it is attached to the section.
                    view.Initilize();
                    Update(milestoneId, view);
                    sectionView.AttachMilestone(milestoneId, view);
                }
                else
                {
                    // An id without data gets no view; the mismatch is reported through the error
                    // handler and the loop moves on.
                    var message = $"Milestone[{milestoneId}] is present on map, but data is not available!";
                    _errorHandler.Handle(new ReportableError(16202, message, null));
                }
            }
        }

        public void DeinitializeSectionMilestones(IMapSectionView sectionView)
        {
            foreach (var milestoneView in sectionView.StripMilestones())
            {
                _contentFactory.ReturnMapMilestone(milestoneView);
            }
        }

        /// <summary>
        /// Leaves the view unchanged when the provider has no view model for the id.
        /// </summary>
        public void Update(int milestoneId, IMapMilestoneView view)
        {
            if (_mapMilestoneViewModelProvider.TryGet(milestoneId, out var viewModel))
            {
                view.State = viewModel.State;

                // A completed milestone shows completed objectives instead of its objective type
                // and effect.
                if (viewModel.Completed)
                {
                    view.SetObjectivesCompleted();
                }
                else
                {
                    view.SetObjectiveType(viewModel.ObjectiveType, viewModel.Effect);
                }

                // Progress is written in both cases.
                view.SetProgress(viewModel.CurrentProgress, viewModel.MaxProgress);
            }
        }
    }
}
