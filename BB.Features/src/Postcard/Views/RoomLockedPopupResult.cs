/*
 * Outcomes of the room locked popup; None is 0 and is therefore the default.
 */
namespace BB.Features.Postcard.Views
{
    public enum RoomLockedPopupResult
    {
        None,
        Play
    }
}
