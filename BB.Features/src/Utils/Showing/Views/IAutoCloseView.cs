/*
 * Declares a view contract with one synchronous, argument-free ClosePopup call.
 */
namespace BB.Features.Utils.Showing.Views
{
    public interface IAutoCloseView
    {
        void ClosePopup();
    }
}
