/*
 * Pairs a symbol type with the name of its anticipation animation.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class AnticipationSymbolModel
    {
        public string SymbolType;
        public string AnimationName;
    }
}
