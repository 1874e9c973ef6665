/*
 * Plain pair of a method type and its JSON parameter string.
 */
namespace BB.Features.FeaturedSystem.Actions.Model
{
    public class MethodData
    {
		public MethodType Type;
		public string ParamsJson;
	}
}
