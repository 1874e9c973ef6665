/*
 * Memory game flow states with implicit values from zero, so Default is also the type's default
 * value.
 */
namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Models
{
    internal enum MemoryFlowState
    {
        Default,
        Pick,
        Match,
        Fail,
        Win,
    }
}
