/*
 * A frame listing symbol-to-reference-symbol pairs.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class SuperStackFrameModel : FrameModel
    {
        public ReferenceSymbolModel[] ReferenceSymbols;
    }
}
