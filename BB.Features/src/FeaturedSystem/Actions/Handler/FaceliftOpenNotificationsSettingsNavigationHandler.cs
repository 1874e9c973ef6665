/*
 * Produces an Interrupt link result that opens notification settings through the launcher.
 */
using BB.Controllers;
using BB.Features.Facelift.UserInterface.Options;
using BB.Features.FeaturedSystem.Actions;
using System;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    internal class FaceliftOpenNotificationsSettingsNavigationHandler : IFaceliftOpenNotificationsSettingsNavigationHandler
    {
        private readonly Func<IFaceliftNotificationSettingsLauncher> _notificationSettingsLauncher;

        public FaceliftOpenNotificationsSettingsNavigationHandler(Func<IFaceliftNotificationSettingsLauncher> notificationSettingsLauncher)
        {
            _notificationSettingsLauncher = notificationSettingsLauncher;
        }

        public LinkActionHandlingResult Navigate(ControllerBase controller)
        {
            // The launcher factory is invoked here, when Navigate is called, not when the returned
            // delegate runs. The open call uses the controller's own StopToken.
            IFaceliftNotificationSettingsLauncher notificationsSettingsLauncher = _notificationSettingsLauncher.Invoke();
            return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt, () =>
                       notificationsSettingsLauncher.OpenAsync(controller, controller.StopToken));
        }
    }

}
