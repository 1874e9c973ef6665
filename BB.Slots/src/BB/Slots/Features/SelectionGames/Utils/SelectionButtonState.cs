/*
 * Selection button states; Enabled is zero, so it is the enum's default value.
 */
namespace BB.Slots.Features.SelectionGames.Utils
{
    internal enum SelectionButtonState
    {
        Enabled = 0,
        Disabled,
        Dimmed,
        Picked,
        Hold
    }
}
