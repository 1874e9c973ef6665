/*
 * Frame listing reference symbol pairs for the mystery symbol step.
 */
namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class MysterySymbolFrameDto : FrameDto
    {
        public ReferenceSymbolDto[] referenceSymbols;
    }
}
