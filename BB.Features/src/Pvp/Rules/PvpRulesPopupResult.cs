/*
 * Outcome of the rules popup. Default comes first, so it is the zero value.
 */
namespace BB.Features.Pvp.Rules
{
    internal enum PvpRulesPopupResult
    {
        Default,
        ReplayTutorial
    }
}
