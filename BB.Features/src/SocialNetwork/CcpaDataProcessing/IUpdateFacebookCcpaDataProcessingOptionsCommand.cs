/*
 * A synchronous command with no parameters that updates the Facebook Ccpa data processing options.
 */
namespace BB.Features.SocialNetwork.CcpaDataProcessing
{
    public interface IUpdateFacebookCcpaDataProcessingOptionsCommand
    {
        void Execute();
    }
}
