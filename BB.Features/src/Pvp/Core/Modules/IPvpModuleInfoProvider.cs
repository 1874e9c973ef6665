/*
 * Pairs a PvP module's info with its provider of resource bundle ids.
 */
namespace BB.Features.Pvp.Core.Modules
{
    internal interface IPvpModuleInfoProvider
    {
        PvpModuleInfo Info { get; }
        IPvpModuleResourcesBundleIdsProvider ResourcesProvider { get; }
    }
}
