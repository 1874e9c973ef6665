/*
 * Outcome of the forfeit popup. Cancel is 0, so default(PvpForfeitPopupConfirmationResult) is
 * Cancel, and Confirm is 1.
 */
namespace BB.Features.Pvp.Duel.Views
{
    public enum PvpForfeitPopupConfirmationResult
    {
        Cancel = 0,

        Confirm = 1,
    }
}
