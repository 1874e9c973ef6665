/*
 * Adds a settable cards info model to the shared module info provider contract.
 */
namespace BB.Features.Pvp.Duel.Modules.Cards
{
    using BB.Features.Pvp.Core.Modules;

    internal interface IPvpCardsModuleInfoProvider : IPvpModuleInfoProvider
    {
        PvpCardsInfoModel Cards { get; set; }
    }
}
