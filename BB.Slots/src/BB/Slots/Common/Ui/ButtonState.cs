/*
 * Unchanged is listed first and so has value 0, which makes it the default of an unset
 * ButtonState.
 */
namespace BB.Slots.Common.Ui
{
    public enum ButtonState
    {
        Unchanged,
        Enabled,
        Disabled
    }
}
