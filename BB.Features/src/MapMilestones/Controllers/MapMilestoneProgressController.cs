/*
 * Shows milestone progress as a bar split by separator views, one per unit of MaxProgress. The
 * separators are created at initialization and handed to the view component, together with the
 * current progress, on start. They are removed from the component on stop and disposed on dispose.
 */
using BB.Controllers;
using BB.Features.MapMilestones.Models;
using BB.Features.MapMilestones.Views;
using BB.Utils;

namespace BB.Features.MapMilestones.Controllers
{
    public class MapMilestoneProgressController : ControllerBase
    {
        private readonly MapMilestoneProgressParameters _parameters;
        private readonly IMapMilestoneViewsFactory _viewsFactory;

        private IMapMilestoneProgressSeparatorView[] _separators;

        public MapMilestoneProgressController(MapMilestoneProgressParameters parameters,
                                              IMapMilestoneViewsFactory viewsFactory)
        {
            _parameters = parameters;
            _viewsFactory = viewsFactory;
        }

        protected override void OnInitialize()
        {
            // One separator per progress unit. A MaxProgress of 0 gives an empty array, so no
            // separators are shown.
            int objectivesCount = _parameters.ProgressInfo.MaxProgress;

            _separators = new IMapMilestoneProgressSeparatorView[objectivesCount];
            for (int i = 0; i < objectivesCount; i++)
            {
                _separators[i] = _viewsFactory.CreateProgressSeparatorView();
            }
        }

        protected override void OnStart()
        {
            _parameters.ViewComponent.SetProgressSeparators(_separators);
            // Separators are set first so the progress value is drawn against them.
            _parameters.ViewComponent.SetProgress(_parameters.ProgressInfo.CurrentProgress);
        }

        protected override void OnStop()
        {
            _parameters.ViewComponent.RemoveProgressSepartors();
        }

        protected override void OnDispose()
        {
            // Disposes the separators only. Removing them from the view component is left to
            // OnStop.
            _separators.ForEach(s => s.Dispose());
        }
    }

    /// <summary>
    /// Groups the view component and progress info that the controller reads at initialization and
    /// on start.
    /// </summary>
    public class MapMilestoneProgressParameters
    {
        public readonly IMilestoneProgressViewComponent ViewComponent;
        public readonly MapMilestoneProgressInfo ProgressInfo;
        public MapMilestoneProgressParameters(IMilestoneProgressViewComponent viewComponent,
                                              MapMilestoneProgressInfo progressInfo)
        {
            ViewComponent = viewComponent;
            ProgressInfo = progressInfo;
        }
    }
}
