/*
 * Names a symbol type and its animation, both as strings.
 */
namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class AnticipationSymbolDto
    {
        public string symbolType;
        public string animate;
    }
}
