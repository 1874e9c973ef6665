/*
 * Resolves the asset path of the progress boost view.
 */
namespace BB.Features.Thanksgiving.Common
{
    internal interface IThanksgivingPathResolver
    {
        string ResolveProgressBoostViewPath();
    }
}
