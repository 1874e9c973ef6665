/*
 * Resolves the content path of the teams state view.
 */
namespace BB.Bingo.RoomModules.Teams.Common
{
    public interface ITeamsPathResolver
    {
        string ResolveTeamsStateViewPath();
    }
}
