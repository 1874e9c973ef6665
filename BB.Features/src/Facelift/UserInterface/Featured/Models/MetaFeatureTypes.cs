/*
 * Lists a single meta feature kind, Chef, with the implicit value zero.
 */
namespace BB.Features.Facelift.UserInterface.Featured.Models
{
	public enum MetaFeatureTypes
	{
		Chef
	}
}
