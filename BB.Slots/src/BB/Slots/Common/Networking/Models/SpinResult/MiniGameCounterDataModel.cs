/*
 * Holds one integer value for a mini-game counter.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class MiniGameCounterDataModel
    {
        public int Value;
    }
}
