/*
 * Contract for sending menu panel analytics for support clicks and for slots icon and tooltip
 * events.
 */
namespace BB.App.Analytics
{
    public interface IMenuPanelAnalytics
    {
        void SendSupportButtonClick();
        void SendSlotsButtonClick();
        void SendSlotsTooltipImpression();
        void SendSlotsButtonWithTooltipClick();
    }
}
