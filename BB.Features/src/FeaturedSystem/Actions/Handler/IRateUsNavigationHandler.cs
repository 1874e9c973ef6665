/*
 * Declares a rate-us navigation that takes no arguments and returns a LinkActionHandlingResult.
 */
namespace BB.Features.FeaturedSystem.Actions.Handler
{
	public interface IRateUsNavigationHandler
	{
		LinkActionHandlingResult Navigate();
	}
}
