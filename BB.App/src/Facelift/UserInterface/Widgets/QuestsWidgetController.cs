/*
 * Keeps the quests widget's counter in step with the quests repository. It opens the quests popup
 * when the widget is clicked. The counter is drawn once on start and again on each QuestsUpdated
 * notification from the event aggregator. The click and update subscriptions are made in OnStart
 * and removed in OnStop.
 */
using BB.App.Facelift.UserInterface.Common;
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Controllers;
using BB.Features.Quests;

namespace BB.App.Facelift.UserInterface.Widgets
{
    internal class QuestsWidgetController : ControllerBase
    {
        private readonly IQuestsWidgetComponent _component;
        private readonly IUserInterfaceLayoutManager _layoutManager;
        private readonly IOpenQuestsCommand _openQuestsCommand;
        private readonly IQuestsRepository _questsRepository;
        private readonly QuestsEventAggregator _eventAggregator;

        public QuestsWidgetController(IQuestsWidgetComponent component,
                                                     IUserInterfaceLayoutManager layoutManager,
                                                         IOpenQuestsCommand openQuestsCommand,
                                                      IQuestsRepository questsRepository,
                                              QuestsEventAggregator eventAggregator)
        {
            _component = component;
            _layoutManager = layoutManager;
            _openQuestsCommand = openQuestsCommand;
            _questsRepository = questsRepository;
            _eventAggregator = eventAggregator;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // Drawn before subscribing, so the counter is right even if no update arrives.
            UpdateWidget();

            _component.Clicked += OnClicked;
            // The same method group is passed to Unsubscribe in OnStop. Delegates for the same
            // method on the same instance compare equal, so that call can remove this
            // subscription.
            _eventAggregator.QuestsUpdated.Subscribe(OnQuestsUpdated);
        }

        protected override void OnStop()
        {
            _component.Clicked -= OnClicked;
            _eventAggregator.QuestsUpdated.Unsubscribe(OnQuestsUpdated);
        }

        protected override void OnDispose()
        {
        }

        private async void OnClicked()
        {
            // The quests popup opens in the layout manager's popup view context.
            await _openQuestsCommand.ExecuteAsync(this, _layoutManager.PopupViewContext);
        }

        private void OnQuestsUpdated()
        {
            UpdateWidget();
        }

        private void UpdateWidget()
        {
            // A count of zero or below hides the counter entirely instead of showing "0".
            if (_questsRepository.QuestsCount <= 0)
            {
                _component.HideCounter();
                return;
            }

            // The count is shown as plain text with no cap, so 3 shows "3" and 120 shows "120".
            _component.SetCounterValue(_questsRepository.QuestsCount.ToString());
            _component.ShowCounter();
        }
    }
}
