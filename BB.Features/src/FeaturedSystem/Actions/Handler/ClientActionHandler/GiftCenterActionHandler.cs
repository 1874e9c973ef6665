/*
 * Handles ShowGiftCenterInbox by optionally showing an in-game notification built from the
 * action's JSON parameters, then opening the gift center on its inbox. A fresh open command is
 * taken from the factory on each call. The notification step runs synchronously before the open
 * command starts, and any parsing problem only skips the notification.
 */
namespace BB.Features.FeaturedSystem.Actions.Handler.ClientActionHandler
{
    using System;
    using System.Threading.Tasks;
    using BB.Controllers;
    using BB.Features.FeaturedSystem.Actions.Model;
    using BB.Features.FeaturedSystem.Dto;
    using BB.Features.GiftCenter;
    using BB.Features.InGameNotifications;
    using Newtonsoft.Json;

    public class GiftCenterActionHandler : IClientMethodHandler
    {
        private readonly Func<IOpenGiftCenterCommand> _openGiftCenterCommandFactory;
        private readonly IInGameNotificationsManager _notificationsManager;

        public GiftCenterActionHandler(Func<IOpenGiftCenterCommand> openGiftCenterCommandFactory,
                                       IInGameNotificationsManager notificationsManager)
        {
            _openGiftCenterCommandFactory = openGiftCenterCommandFactory;
            _notificationsManager = notificationsManager;
        }

        public bool CanHandle(MethodType methodType)
        {
            return methodType == MethodType.ShowGiftCenterInbox;
        }

        public Task HandleAsync(ClientMethodAction action, ControllerBase controllerBase, IViewContext viewContext)
        {
            ShowInGameNotification(action.MethodData.ParamsJson);
            return _openGiftCenterCommandFactory.Invoke().ExecuteAsync(controllerBase,
                                                                       GiftCenterOpeningParameters.Inbox);
        }

        /// <summary>
        /// Shows the message field of the parsed MessageDto with a gift-box icon, passing 3000 as
        /// the third argument to the notifications manager.
        /// </summary>
        private void ShowInGameNotification(string paramsJson)
        {
            // Null or empty parameters mean no notification rather than an error; the gift center
            // still opens afterwards.
            if (string.IsNullOrEmpty(paramsJson))
            {
                return;
            }
            MessageDto message;
            try
            {
                message = JsonConvert.DeserializeObject<MessageDto>(paramsJson);
            }
            catch (JsonException)
            {
                // Malformed JSON is swallowed so a bad payload does not stop the gift center from
                // opening; exception types other than JsonException are not caught here.
                return;
            }
            _notificationsManager.AddNotification(message.message,
                                                  InGameNotificationIconInfo.CreateGiftBox(),
                                                  3000);
        }
    }
}
