/*
 * Groups resource ids into a city bundle named after the first city_<digits> path segment, unless
 * the name after that segment is one of the excluded ones.
 */
namespace BB.Features.Resources.Remote.BundleGenerators
{
  using System.Text.RegularExpressions;

  public class CityRemoteResourceBundleGeneratorRule : IRemoteResourceBundleGeneratorRule
  {
    private static readonly Regex Pattern = new Regex(
      "(?!bingo|slots)/(?<city>city_\\d+)/" +
      "(?!postcard_event|postcard_map|postcard_small|postcard_tall" +
      "|dock_icon|title|puzzle)");

    private const string CityGroupName = "city";

    public bool TryGenerate(string id, out string bundle)
    {
      var match = Pattern.Match(id);
      var success = match.Success;

      if (success)
      {
        // For example, "a/city_12/houses" yields "city_12", while "a/city_12/title" does not
        // match.
        bundle = match.Groups[CityGroupName].Value;

        return success;
      }

      bundle = null;

      return success;
    }
  }
}
