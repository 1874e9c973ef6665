/*
 * Command that opens the privacy policy; it takes no arguments and returns no result.
 */
namespace BB.Features.PrivacyPolicy
{
	public interface IOpenPrivacyPolicyCommand
	{
		void Execute();
	}
}
