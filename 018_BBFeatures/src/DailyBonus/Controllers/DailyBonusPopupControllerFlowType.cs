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
    }
}
