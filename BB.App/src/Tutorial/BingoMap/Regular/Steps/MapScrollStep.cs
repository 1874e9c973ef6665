/*
 * Scrolls the map by a fixed offset behind the invisible overlay that the base class shows.
 */
using System.Threading.Tasks;
using BB.App.Map.Sections;
using BB.App.Tutorial.Common;
using BB.Controllers;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Tutorial.Views;

namespace BB.App.Tutorial.BingoMap.Regular.Steps
{
    public class MapScrollStep : OverlayStep
    {
        private readonly IMapSectionsManager _mapSectionsManager;
        private readonly IMapTutorialWorkflowManager _mapTutorialWorkflowManager;
        private readonly float _offset;

        public MapScrollStep(IOverlayFactory overlayFactory, IMapSectionsManager mapSectionsManager,
            IMapTutorialWorkflowManager mapTutorialWorkflowManager, float offset) :
            base(TutorialStepId.None, overlayFactory)
        {
            _mapSectionsManager = mapSectionsManager;
            _mapTutorialWorkflowManager = mapTutorialWorkflowManager;
            _offset = offset;
        }

        protected override async Task ExecuteInternalAsync(IMapTutorialStepsContext context)
        {
            // Saves the current flag so it is restored afterwards rather than forced to blocked.
            var mapScrollingBlocked = _mapTutorialWorkflowManager.IsMapScrollingBlocked;
            // Scrolling is unblocked here, presumably so the scroll itself is allowed.
            _mapTutorialWorkflowManager.IsMapScrollingBlocked = false;
            try
            {
                await _mapSectionsManager.ScrollAsync(_offset);
            }
            finally
            {
                // The finally block restores the flag even if the scroll throws or is cancelled.
                _mapTutorialWorkflowManager.IsMapScrollingBlocked = mapScrollingBlocked;
            }
        }
    }
}
