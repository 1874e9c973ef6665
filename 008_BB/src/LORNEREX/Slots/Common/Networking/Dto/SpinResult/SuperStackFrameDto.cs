namespace LORNEREX.Slots.Common.Networking.Dto.SpinResult
{
    public class SuperStackFrameDto : FrameDto
    {
        public ReferenceSymbolDto[] referenceSymbols;
    }
}
