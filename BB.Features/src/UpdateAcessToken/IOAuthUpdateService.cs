using BB.Features.Composition.Infra;

namespace BB.Features.UpdateAcessToken
{
    /// <summary>
    /// Keeps the player's OAuth access token fresh while the authenticated scope lives.
    /// </summary>
    public interface IOAuthUpdateService : IAuthScopeInitializer
    {
    }
}
