/*
 * Token API that resolves immediately to a null token for any user and session, with no network
 * call.
 */
using System.Threading.Tasks;

namespace BB.Features.ApplicationUpdate.Stubs
{
    internal sealed class ApplicationUpdateAccessTokenApiStub : IApplicationUpdateAccessTokenApi
    {
        public Task< string > GetAccessTokenAsync( string userId, string sessionId )
        {
            return Task.FromResult< string >( null );
        }
    }
}
