/*
 * Adds the reward-kind mode flags and the footer switch for the refund popup.
 */
namespace BB.Features.CityDisconnect.Popups
{
    public class RoundRefundParameters : RoundResultParametersBase
    {
        public RoundRefundPopupMode Mode;
        public bool NeedFooter;
    }
}
