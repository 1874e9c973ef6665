/*
 * A spin frame subtype that adds no fields, so progressive jackpot frames can be told apart by
 * their type.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class ProgressiveJackpotsFrameModel : SpinFrameModel
    {
    }
}
