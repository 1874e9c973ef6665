/*
 * City ids for the scripted round and for the Bcs tutorial, which FtueTutorialStep also names
 * BuyCards.
 */
namespace BB.Features.Ftue.Infrastructure {
    public interface IFtueSettings {
        int ScriptedRoundCityId { get; }
        int BcsTutorialCityId { get; }
    }
}
