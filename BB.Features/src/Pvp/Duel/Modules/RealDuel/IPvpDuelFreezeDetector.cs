/*
 * Single-method contract: Initialize takes no arguments and returns nothing.
 */
namespace BB.Features.Pvp.Duel.Modules.RealDuel
{
    internal interface IPvpDuelFreezeDetector
    {
        void Initialize();
    }
}
