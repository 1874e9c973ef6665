/*
 * Anticipator view that can only be shown or hidden.
 */
namespace BB.Slots.Common.Views
{
    public interface IAnticipatorView : ISlotCityView
    {
        void Show();
        void Hide();
    }
}
