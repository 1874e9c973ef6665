/*
 * Exposes whether a pick game frame has been played.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public interface IPickGameFrame
    {
        bool IsPlayed { get; }
    }
}
