/*
 * Shows or hides a collection pass indication on a view it receives in its Parameters, following
 * the manager's active pass count. OnStart sets the initial state from the current count and then
 * subscribes to count changes, and OnStop unsubscribes.
 */
using BB.Controllers;
using BB.Features.CollectionPass.Common;
using BB.Features.CollectionPass.Indication.Views;

namespace BB.Features.CollectionPass.Indication
{
    public class CollectionPassIndicationController : ControllerBase
    {
        private readonly ICollectionPassManager _collectionPassManager;
        private readonly ICollectionPassIndicationView _indicationView;

        public CollectionPassIndicationController(ICollectionPassManager collectionPassManager, Parameters parameters)
        {
            _collectionPassManager = collectionPassManager;

            _indicationView = parameters.IndicationView;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // Only shows here; the view is not hidden when the count is zero at start.
            if (_collectionPassManager.GetActivePassesCount() > 0)
            {
                _indicationView.ShowPassIndication();
            }

            // Subscribed after the initial check, so changes from here on are handled by the
            // handler below.
            _collectionPassManager.PassCountChanged += OnPassCountChanged;
        }

        protected override void OnStop()
        {
            _collectionPassManager.PassCountChanged -= OnPassCountChanged;
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// The first argument is the active pass count; the second is ignored.
        /// </summary>
        private void OnPassCountChanged(int activePassCount, int _)
        {
            if (activePassCount > 0)
            {
                _indicationView.ShowPassIndication();
            }
            else
            {
                _indicationView.HidePassIndication();
            }
        }

        public class Parameters
        {
            public readonly ICollectionPassIndicationView IndicationView;

            public Parameters(ICollectionPassIndicationView indicationView)
            {
                IndicationView = indicationView;
            }
        }
    }
}
