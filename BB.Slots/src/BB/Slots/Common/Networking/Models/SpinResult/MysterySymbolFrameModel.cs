/*
 * Frame listing the reference symbols used for mystery symbols.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class MysterySymbolFrameModel : FrameModel
    {
        public ReferenceSymbolModel[] ReferenceSymbols;
    }
}
