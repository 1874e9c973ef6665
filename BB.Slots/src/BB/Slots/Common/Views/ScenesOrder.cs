/*
 * Scene order values set explicitly from 0 to 5, Background through Tutorial; cast to int,
 * Tutorial gives 5.
 */
namespace BB.Slots.Common.Views
{
    public enum ScenesOrder : int
    {
        Background = 0,
        Slot = 1,
        SlotSnapshot = 2,
        Popups = 3,
        TopMost = 4,
        Tutorial = 5
    }
}
