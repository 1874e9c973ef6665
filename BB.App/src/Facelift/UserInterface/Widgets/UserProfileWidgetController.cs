/*
 * Keeps the user profile widget in step with the session. It reconfigures the component on start,
 * on level and experience change events, and when a UserAvatarChangedEvent reaches this controller
 * through HandleEvent. A click opens the user inventory on the user info tab. Producer and click
 * subscriptions are paired between OnStart and OnStop.
 */
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Controllers;
using BB.Features.Inventory;
using BB.Features.Inventory.Events;
using BB.Features.User.Inventory.Experience;
using BB.Features.User.Models;

namespace BB.App.Facelift.UserInterface.Widgets
{
    internal class UserProfileWidgetController : ControllerBase
    {
        private readonly IUserProfileWidgetComponent _component;
        private readonly IExperienceEventProducer _eventProducer;
        private readonly IOpenUserInventoryCommand _openUserInventoryCommand;
        private readonly IUserProfileWidgetComponentConfigurator _configurator;

        public UserProfileWidgetController(
            IUserProfileWidgetComponent component,
            IExperienceEventProducer eventProducer,
            IOpenUserInventoryCommand openUserInventoryCommand,
            IUserProfileWidgetComponentConfigurator configurator)
        {
            _component = component;
            _eventProducer = eventProducer;
            _openUserInventoryCommand = openUserInventoryCommand;
            _configurator = configurator;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // Configured before subscribing, so avatar, level and progress are shown at once.
            _configurator.Configure(_component);
            _component.Clicked += OnClicked;
            _eventProducer.LevelChanged += OnLevelChanged;
            _eventProducer.ExperienceChanged += OnExperienceChanged;
        }

        protected override void OnStop()
        {
            _component.Clicked -= OnClicked;
            _eventProducer.LevelChanged -= OnLevelChanged;
            _eventProducer.ExperienceChanged -= OnExperienceChanged;
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Avatar changes arrive as controller events, not through the experience producer. After
        /// reconfiguring, the event still goes to the base class, and its result is returned
        /// unchanged.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            if (e is UserAvatarChangedEvent)
            {
                _configurator.Configure(_component);
            }

            return base.HandleEvent(e);
        }

        private async void OnClicked()
        {
            // Opens the inventory on the user info tab, with 0 as the final argument.
            await _openUserInventoryCommand.ExecuteAsync(this, InventoryTab.UserInfo, 0);
        }

        /// <summary>
        /// The level model is ignored. The configurator re-reads level and progress from the
        /// session.
        /// </summary>
        private void OnLevelChanged(LevelInfoModel a)
        {
            _configurator.Configure(_component);
        }

        /// <summary>
        /// Both values are ignored, and the whole component is reconfigured from the session.
        /// </summary>
        private void OnExperienceChanged(long a, long __)
        {
            _configurator.Configure(_component);
        }
    }
}
