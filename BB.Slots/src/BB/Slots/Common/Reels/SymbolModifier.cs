/*
 * Symbol modifier kinds with implicit values, from None at 0 to Swap at 5.
 */
namespace BB.Slots.Common.Reels
{
    public enum SymbolModifier
    {
        None,
        Mystery,
        Stack,
        Wild,
        Overlay,
        Swap
    }
}
