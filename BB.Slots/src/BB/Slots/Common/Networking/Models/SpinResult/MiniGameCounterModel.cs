/*
 * A labelled mini-game counter with its action type and its value holder.
 */
using BB.Slots.Common.Networking.Dto.SpinResult;

namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class MiniGameCounterModel
    {
        public string Label;
        public MiniGameAction Type;
        public MiniGameCounterDataModel Data;
    }
}
