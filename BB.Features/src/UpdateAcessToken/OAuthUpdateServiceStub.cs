/*
 * Satisfies IOAuthUpdateService with an empty implementation that performs no token updates.
 */
namespace BB.Features.UpdateAcessToken
{
    using BB.Features.Composition.Infra;


    public class OAuthUpdateServiceStub : IOAuthUpdateService
    {
    }
}
