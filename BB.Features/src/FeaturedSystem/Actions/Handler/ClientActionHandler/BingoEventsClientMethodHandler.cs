/*
 * Handles two client method types for the featured system: going back to the lobby and showing a
 * mode-unlock tooltip. CanHandle checks a type against a fixed list. HandleAsync switches on the
 * action's method type and either sends a bubbling return-to-map event through the given
 * controller, or turns the action's JSON parameters into a notification. All the work runs
 * synchronously, so the returned task is already complete.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.BHFF.Converter;
using BB.Features.BHFF.Dto;
using BB.Features.BHFF.Model;
using BB.Features.Events;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.InGameNotifications;
using Newtonsoft.Json;

namespace BB.Features.FeaturedSystem.Actions.Handler.ClientActionHandler
{
    public class BingoEventsClientMethodHandler : IClientMethodHandler
    {
        private static readonly XLog.Logger Log = FeaturedSystemFeature.GetLogger("BingoEventsClientMethodHandler");

        private readonly IInGameNotificationsManager _inGameNotificationsManager;

        /// <summary>
        /// CanHandle accepts only these types. Adding a type here without a matching case in
        /// HandleAsync sends it to the warning branch.
        /// </summary>
        private readonly MethodType[] _supportedMethods = new[]
        {
            MethodType.ShowBffUnlockTooltip,
            MethodType.BackToLobby,
        };
        
        public BingoEventsClientMethodHandler(IInGameNotificationsManager inGameNotificationsManager)
        {
            _inGameNotificationsManager = inGameNotificationsManager;
        }
        
        public bool CanHandle(MethodType methodType)
        {
            return _supportedMethods.Contains(methodType);
        }

        public Task HandleAsync(ClientMethodAction action, ControllerBase controllerBase, IViewContext viewContext)
        {
            switch (action.MethodData.Type)
            {
                case MethodType.BackToLobby:
                    controllerBase.DispatchBubblingEvent(Events.SidePanelEvents.ReturnToMapEvent.Default);
                    break;

                case MethodType.ShowBffUnlockTooltip:
                    ShowBffUnlockTooltip(action.MethodData.ParamsJson);
                    break;
                
                // This branch runs only if a caller skips CanHandle. It logs a warning and still
                // returns a completed task.
                default:
                    var message = "Can't handle bingo feature with  method type: " + action.MethodData.Type;
                    Log.Warn(message);
                    break;
            }
            
            return Core.Utils.TaskUtils.CompletedTask;
        }

        /// <summary>
        /// Deserializes the JSON into a DTO, converts it to a data model, and posts an in-game
        /// notification carrying the model's level and mode count.
        /// </summary>
        private void ShowBffUnlockTooltip(string paramsJson)
        {
            var notificationData = JsonConvert.DeserializeObject<BffBoostNotificationDto>(paramsJson);
            var model = BffBoostNotificationDataConverter.ToDataModel(notificationData);
            // When the model is inactive, no notification is posted and nothing is reported back.
            if (model.IsActive)
            {
                var info = InGameNotificationIconInfo.CreateModeUnlocked(model.Level, model.ModesCount);
                _inGameNotificationsManager.AddNotification(model.Message, info, 3000);
            }
        }
    }
}
