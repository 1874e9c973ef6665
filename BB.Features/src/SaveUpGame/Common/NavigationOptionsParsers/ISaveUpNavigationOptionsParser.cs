
/*
 * Turns an options string, with a game type and an id, into SaveUpData; the bool result reports
 * success.
 */
namespace BB.Features.SaveUpGame.Common.NavigationOptionsParsers;

public interface ISaveUpNavigationOptionsParser
{
    bool TryParse(
        SaveUpGameType gameType,
        int id,
        string options,
        out SaveUpData data);
}
