/*
 * Turns first-time-user UI moments into analytics. Each one becomes a single custom
 * instrumentation event named "ftue", whose only parameter "action" carries a readable message.
 * Fixed moments send a constant text. Parameterised ones fill a format string with a round id,
 * level, card count, star count or trigger name. Every public method goes through SendUiAction,
 * which wraps the message with GetParametersTemplate and hands it to the instrumentation facade.
 * The class holds no state besides that facade, so calls can come in any order.
 */
using BB.Features.Analytics.GameInstrumentation;
using BB.Utils;
using System.Collections.Generic;

namespace BB.Features.Ftue.Analytics
{
    internal class FtueAnalytics : IFtueAnalytics
    {
        /// <summary>
        /// Every message is sent under this one event name, so individual moments are told apart
        /// only by the value of the "action" parameter.
        /// </summary>
        private const string UiActionEventName = "ftue";

        /// <summary>
        /// These texts are recorded exactly as written. Editing one changes the recorded action
        /// value, so data sent before and after the edit will no longer match on that moment.
        /// </summary>
        private const string PreloaderImpression = "FTUE – App Pre-loader Impression";
        private const string CatalinaPreloaderImpression = "FTUE – Catalina Pre-loader Impression";
        private const string CatalinaPostTutorialPreloaderImpression = "FTUE (short) – Catalina post-tutorial Pre-loader Impression";

        private const string WelcomeBackImpression = "FTUE – Welcome Back to Tutorial Impression";
        private const string WelcomeBackClick = "FTUE – Welcome Back to Tutorial Click";

        /// <summary>
        /// Filled by SendRoundSummaryImpression. For example, round 2 produces "FTUE (short) –
        /// Round 2 Summary Screen Impression".
        /// </summary>
        private const string RoundSummaryImpressionFormat = "FTUE (short) – Round {0} Summary Screen Impression";

        private const string LevelUpImpressionFormat = "FTUE – Level Up to Level {0} Impression";
        private const string LevelUpClickFormat = "FTUE – Level Up to Level {0} Click";

        private const string PickCardImpression = "FTUE (short) – Catalina Pick Cards Tooltip Impression";
        /// <summary>
        /// {0} receives the raw card count and {1} receives the text built by Humanizer.ToQuantity
        /// from that count and the word "Card".
        /// </summary>
        private const string PickCardClickFormat = "FTUE (short) – Catalina Pick Cards Tooltip Click on {0} {1}";
        private const string PickCardClose = "FTUE (short) – Catalina Pick Cards Tooltip Close";

        private const string RoundAboutToStartImpression = "FTUE (short) – Catalina Round About to Start Tooltip Impression";
        private const string RoundAboutToStartClick = "FTUE (short) – Catalina Round About to Start Tooltip Click";

        private const string BcsRoundStartImpression = "FTUE (short) – Catalina First Real Round Start Animation Impression";
        private const string BcsRoundSummaryImpression = "FTUE (short) – Catalina First Real Round Summary Screen Impression";

        /// <summary>
        /// {0} receives the star count passed to SendLobbyTooltipImpression.
        /// </summary>
        private const string LobbyTooltipImpressionFormat = "FTUE (short) – Lobby Tooltip Impression - {0} star flow";
        private const string NewYorkUnlockAnimationImpression = "FTUE (short) – Lobby New York Unlock Animation Impression";
        private const string LobbyTooltipClick = "FTUE (short) – Lobby Tooltip Click";

        private const string DailyBonusImpression = "FTUE – Daily Bonus Tooltip Impression";
        private const string DailyBonusClick = "FTUE – Daily Bonus Tooltip Click";
        private const string DailyBonusClose = "FTUE – Daily Bonus Tooltip Close";

        private const string DailyBonusRewardImpression = "FTUE - Daily Bonus Reward Impression";
        private const string DailyBonusRewardClick = "FTUE - Daily Bonus Reward Click";

        private const string DailyBonusWheelImpression = "FTUE - Daily Bonus Wheel Impression";
        private const string DailyBonusWheelClick = "FTUE - Daily Bonus Wheel Click";

        /// <summary>
        /// The power-up store texts take the trigger name in {0}. PowerupStoreClick below has no
        /// placeholder because its trigger is written into the text.
        /// </summary>
        private const string PowerupStorePointyFingerImpression = "FTUE - Power Ups Store Education - Trigger {0} - PUs Store Pointy Finger Impression";
        private const string PowerupStorePointyFingerClick = "FTUE - Power Ups Store Education - Trigger {0} - PUs Store Pointy Finger Click";

        private const string PowerupStoreFreeCoinsGiftTooltipImpression = "FTUE - Power Ups Store Education - Trigger {0} - PUs Store Free Coins Gift Tooltip Impression";
        private const string PowerupStoreFreeCoinsGiftTooltipClick = "FTUE - Power Ups Store Education - Trigger {0} - PUs Store Free Coins Gift Tooltip Click";

        private const string PowerupStoreClick = "FTUE - Power Ups Store Education - Trigger Open PUs Store - PUs Store Click";

        /// <summary>
        /// The key of the only entry in each event's parameter dictionary.
        /// </summary>
        private const string ActionParameter = "action";

        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;

        public FtueAnalytics(IGameInstrumentationFacade gameInstrumentationFacade)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
        }

        /// <summary>
        /// Public, so callers can also send a message of their own that is not one of the constants
        /// below. It still goes out under the same event name and parameter key.
        /// </summary>
        public void SendUiAction(string message)
        {
            _gameInstrumentationFacade.SendCustomEvent(UiActionEventName, GetParametersTemplate(message));
        }

        public void SendPreloaderImpression()
        {
            SendUiAction(PreloaderImpression);
        }

        /// <summary>
        /// Picks between two preloader texts: the Catalina text when a scripted round is available,
        /// otherwise the post-tutorial text.
        /// </summary>
        public void SendCatalinaPreloaderImpression(bool isScriptedRoundAvailable)
        {
            SendUiAction(isScriptedRoundAvailable
                ? CatalinaPreloaderImpression
                : CatalinaPostTutorialPreloaderImpression);
        }

        public void SendWelcomeBackImpression()
        {
            SendUiAction(WelcomeBackImpression);
        }

        public void SendWelcomeBackClick()
        {
            SendUiAction(WelcomeBackClick);
        }

        public void SendRoundSummaryImpression(int roundId)
        {
            SendUiAction(string.Format(RoundSummaryImpressionFormat, roundId));
        }

        /// <summary>
        /// The level is a long and is inserted with string.Format's default formatting. For
        /// example, level 5 gives "FTUE – Level Up to Level 5 Impression".
        /// </summary>
        public void SendLevelUpImpression(long level)
        {
            SendUiAction(string.Format(LevelUpImpressionFormat, level));
        }

        public void SendLevelUpClick(long level)
        {
            SendUiAction(string.Format(LevelUpClickFormat, level));
        }

        public void SendPickCardsImpression()
        {
            SendUiAction(PickCardImpression);
        }

        /// <summary>
        /// The count is used twice: once as a plain number and once through Humanizer.ToQuantity
        /// with the word "Card".
        /// </summary>
        public void SendPickCardsClick(int cardsCount)
        {
            SendUiAction(string.Format(PickCardClickFormat, cardsCount, Humanizer.ToQuantity(cardsCount, "Card")));
        }

        public void SendPickCardsClose()
        {
            SendUiAction(PickCardClose);
        }

        public void SendRoundAboutToStartImpression()
        {
            SendUiAction(RoundAboutToStartImpression);
        }
        
        public void SendRoundAboutToStartClick()
        {
            SendUiAction(RoundAboutToStartClick);
        }

        public void SendBcsRoundStartImpression()
        {
            SendUiAction(BcsRoundStartImpression);
        }

        public void SendBcsRoundSummaryImpression()
        {
            SendUiAction(BcsRoundSummaryImpression);
        }

        /// <summary>
        /// For example, a starsCount of 3 produces "FTUE (short) – Lobby Tooltip Impression - 3
        /// star flow".
        /// </summary>
        public void SendLobbyTooltipImpression(int starsCount)
        {
            SendUiAction(string.Format(LobbyTooltipImpressionFormat, starsCount));
        }

        public void SendNewYorkUnlockAnimationImpression()
        {
            SendUiAction(NewYorkUnlockAnimationImpression);
        }

        public void SendLobbyTooltipClick()
        {
            SendUiAction(LobbyTooltipClick);
        }

        public void SendDailyBonusImpression()
        {
            SendUiAction(DailyBonusImpression);
        }

        public void SendDailyBonusClick()
        {
            SendUiAction(DailyBonusClick);
        }

        public void SendDailyBonusClose()
        {
            SendUiAction(DailyBonusClose);
        }

        public void SendDailyBonusRewardImpression()
        {
            SendUiAction(DailyBonusRewardImpression);
        }

        public void SendDailyBonusRewardClick()
        {
            SendUiAction(DailyBonusRewardClick);
        }

        public void SendDailyBonusWheelImpression()
        {
            SendUiAction(DailyBonusWheelImpression);
        }

        public void SendDailyBonusWheelClick()
        {
            SendUiAction(DailyBonusWheelClick);
        }

        /// <summary>
        /// The trigger name is inserted as given. string.Format renders a null argument as an empty
        /// string, so a null trigger leaves a gap in the text rather than throwing.
        /// </summary>
        public void SendPowerupStorePointyFingerImpression(string triggerName)
        {
            SendUiAction(string.Format(PowerupStorePointyFingerImpression, triggerName));
        }

        public void SendPowerupStorePointyFingerClick(string triggerName)
        {
            SendUiAction(string.Format(PowerupStorePointyFingerClick, triggerName));
        }

        public void SendPowerupStoreFreeCoinsGiftTooltipImpression(string triggerName)
        {
            SendUiAction(string.Format(PowerupStoreFreeCoinsGiftTooltipImpression, triggerName));
        }

        public void SendPowerupStoreFreeCoinsGiftTooltipClick(string triggerName)
        {
            SendUiAction(string.Format(PowerupStoreFreeCoinsGiftTooltipClick, triggerName));
        }

        public void SendPowerupStoreClick()
        {
            SendUiAction(PowerupStoreClick);
        }

        /// <summary>
        /// A new dictionary is built for every event, so no parameter set is shared or reused
        /// between calls.
        /// </summary>
        private static Dictionary<string, object> GetParametersTemplate(string message)
        {
            return new Dictionary<string, object>
            {
                [ActionParameter] = message
            };
        }
    }
}
