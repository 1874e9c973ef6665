/*
 * Token repository that keeps the token in memory as a plain property.
 */
namespace BB.Features.ApplicationUpdate.Stubs
{
    internal sealed class ApplicationUpdateAccessTokenRepositoryStub : IApplicationUpdateAccessTokenRepository
    {
        public string AccessToken { get; set; }
    }
}
