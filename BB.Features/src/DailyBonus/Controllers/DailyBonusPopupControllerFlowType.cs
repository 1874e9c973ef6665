namespace BB.Features.DailyBonus.Controllers
{
    /// <summary>
    /// Values start at 1. The popup controller uses them to pick a flow, and they may be sent as
    /// the int flowType in a spin.
    /// </summary>
    public enum DailyBonusPopupControllerFlowType
    {
        DailyBonusFlow = 1,
        ProposeToBuyWheelFlow = 2,
        // Names of DailyBonusFlow that BB.App's Facelift daily bonus widget and map tutorial use (the
        // BB.Features widget opens the same popup with DailyBonusFlow).
        OpenWithoutAcceptance = DailyBonusFlow,
        Normal = DailyBonusFlow,
    }
}
