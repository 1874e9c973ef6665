/*
 * Package kinds with implicit values: Main is 0, and each member counts up by one, so
 * IndexedMiniGame is 10. Inserting or reordering members shifts these numbers.
 */
namespace BB.Slots.Common.Views
{
    public enum SlotPackages
    {
        Main,
        Preloader,
        Background,
        Symbols,
        Sounds,
        Popups,
        Collection,
        Scatter,
        BonusWheel,
        MiniGame,
        IndexedMiniGame
    }
}
