/*
 * Gives the fixed asset path of the Thanksgiving progress boost icon.
 */
namespace BB.Features.Thanksgiving.Common
{
  internal class ThanksgivingPathResolver : IThanksgivingPathResolver
  {
    public string ResolveProgressBoostViewPath() => "external/features/lib/thanksgiving_boost_icon.object";
  }
}
