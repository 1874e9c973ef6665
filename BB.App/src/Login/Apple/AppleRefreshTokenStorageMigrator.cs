/*
 * Moves the Apple refresh token from one storage to another. If the source holds a token, the
 * token is copied to the target and then cleared from the source.
 */
using BB.Features.Storage.Migration;

namespace BB.App.Login.Apple
{
    internal sealed class AppleRefreshTokenStorageMigrator : IStorageMigrator
    {
        private readonly IAppleRefreshTokenStorage _source;
        private readonly IAppleRefreshTokenStorage _target;

        public AppleRefreshTokenStorageMigrator(IAppleRefreshTokenStorage source, IAppleRefreshTokenStorage target)
        {
            _source = source;
            _target = target;
        }

        public void Migrate()
        {
            var refreshToken = _source.RefreshToken;
            
            // When there is nothing to move, the target is left untouched, so a token already in
            // the target is not overwritten with null.
            if (refreshToken == null)
            {
                return;
            }

            _target.RefreshToken = refreshToken;
            // The source is cleared only after the target write, so a repeated Migrate finds null
            // and does nothing.
            _source.RefreshToken = null;
        }
    }
}
