// ReSharper disable once CheckNamespace
namespace BB.Features.Ftue.Analytics {
    /// <summary>
    /// One method per first-time tutorial analytics event. Most screens pair an Impression with a
    /// Click, and a few also report a Close.
    /// </summary>
    public interface IFtueAnalytics {
        void SendUiAction(string message);
        void SendPreloaderImpression();
        /// <summary>
        /// Passes along whether a scripted round is available at the moment of this impression.
        /// </summary>
        void SendCatalinaPreloaderImpression(bool isScriptedRoundAvailable);
        void SendWelcomeBackImpression();
        void SendWelcomeBackClick();
        void SendRoundSummaryImpression(int roundId);
        /// <summary>
        /// Level is a long here, matching the long level the round summary view's SetLevelAsync
        /// takes.
        /// </summary>
        void SendLevelUpImpression(long level);
        void SendLevelUpClick(long level);
        void SendPickCardsImpression();
        void SendPickCardsClick(int cardsCount);
        void SendPickCardsClose();
        void SendRoundAboutToStartImpression();
        void SendRoundAboutToStartClick();
        void SendBcsRoundStartImpression();
        void SendBcsRoundSummaryImpression();
        void SendLobbyTooltipImpression(int starsCount);
        void SendNewYorkUnlockAnimationImpression();
        void SendLobbyTooltipClick();
        void SendDailyBonusImpression();
        void SendDailyBonusClick();
        void SendDailyBonusClose();
        void SendDailyBonusRewardImpression();
        void SendDailyBonusRewardClick();
        void SendDailyBonusWheelImpression();
        void SendDailyBonusWheelClick();
        /// <summary>
        /// Each of these four pointy finger and free coins tooltip events is tagged with a trigger
        /// name string.
        /// </summary>
        void SendPowerupStorePointyFingerImpression(string triggerName);
        void SendPowerupStorePointyFingerClick(string triggerName);
        void SendPowerupStoreFreeCoinsGiftTooltipImpression(string triggerName);
        void SendPowerupStoreFreeCoinsGiftTooltipClick(string triggerName);
        /// <summary>
        /// Unlike the four events above, the plain store click carries no trigger name.
        /// </summary>
        void SendPowerupStoreClick();
    }
}
