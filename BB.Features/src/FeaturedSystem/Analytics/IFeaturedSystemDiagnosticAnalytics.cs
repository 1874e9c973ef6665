/*
 * Sends one diagnostic event by name, with the context and the feature id passed as strings.
 */
namespace BB.Features.FeaturedSystem.Analytics
{
	public interface IFeaturedSystemDiagnosticAnalytics
	{
		void SendEvent(string eventName, string context, string featureId);
	}
}
