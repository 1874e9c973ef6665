/*
 * Turns menu panel interactions into custom instrumentation events. Each event is sent with a
 * single-entry parameter dictionary that holds a fixed message under the action key. The support
 * click uses its own event name, while the three slots events share the ftue event name and differ
 * only in their message.
 */
using BB.Features.Analytics.GameInstrumentation;
using System.Collections.Generic;

namespace BB.App.Analytics
{
    public class MenuPanelAnalytics : IMenuPanelAnalytics
    {
        private const string SupportClickEventName = "clickToSupportButtonAction";
        private const string FtueUiActionEventName = "ftue";
    
        /// <summary>
        /// Parameter key shared by every event; the message constants below are its values.
        /// </summary>
        private const string ActivateActionKey = "action";
        private const string SupportButtonClick = "Click on Support Button";
        /// <summary>
        /// These messages are sent exactly as written, en dashes included.
        /// </summary>
        private const string SlotsButtonClick = "FTUE – Slots Menu Icon – Click";
        private const string SlotsTooltipImpression = "FTUE – Slots New Location Tooltip – Impression";
        private const string SlotsButtonWithTooltipClick = "FTUE – Slots New Location Tooltip – Click on Slots Icon";

        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;

        public MenuPanelAnalytics(IGameInstrumentationFacade gameInstrumentationFacade)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
        }

        public void SendSupportButtonClick()
        {
            SendUiAction(SupportClickEventName, SupportButtonClick);
        }
        
        public void SendSlotsButtonClick()
        {
            SendUiAction(FtueUiActionEventName, SlotsButtonClick);
        }

        public void SendSlotsTooltipImpression()
        {
            SendUiAction(FtueUiActionEventName, SlotsTooltipImpression);
        }

        public void SendSlotsButtonWithTooltipClick()
        {
            SendUiAction(FtueUiActionEventName, SlotsButtonWithTooltipClick);
        }

        private void SendUiAction(string eventName, string message)
        {
            _gameInstrumentationFacade.SendCustomEvent(eventName, GetParametersTemplate(message));
        }

        /// <summary>
        /// Builds a fresh dictionary on every call. For example, SendSlotsButtonClick sends event
        /// "ftue" with the single entry action set to the slots click message.
        /// </summary>
        private static Dictionary<string, object> GetParametersTemplate(string message)
        {
            return new Dictionary<string, object> {{ActivateActionKey, message}};
        }
        
    }
}
