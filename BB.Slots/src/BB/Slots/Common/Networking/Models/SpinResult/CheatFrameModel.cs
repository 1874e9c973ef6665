/*
 * Spin frame subtype with no members of its own; only its type sets it apart.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class CheatFrameModel : SpinFrameModel
    {
    }
}
