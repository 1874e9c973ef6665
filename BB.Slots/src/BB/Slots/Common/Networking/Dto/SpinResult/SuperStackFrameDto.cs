/*
 * Frame listing reference symbol pairs for the super stack step.
 */
namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class SuperStackFrameDto : FrameDto
    {
        public ReferenceSymbolDto[] referenceSymbols;
    }
}
