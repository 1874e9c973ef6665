/*
 * Frame wrapping one jackpots model in a field of the same name.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class JackpotsV2FrameModel : FrameModel
    {
        public JackpotsV2Model JackpotsV2Model;
    }
}
