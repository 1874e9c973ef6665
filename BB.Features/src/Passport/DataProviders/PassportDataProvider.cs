/*
 * Gives the passport code access to the game session and the authenticated session. The profile,
 * inventory and game info properties read through the session on every access. This means the
 * writes that PassportController.HandleEvent makes through them land on the session's own models.
 */
using BB.Features.Communication;
using BB.Features.Models;
using BB.Features.User.Models;

namespace BB.Features.Passport.DataProviders
{
    public class PassportDataProvider : IPassportDataProvider
    {
        private readonly GameSession _gameSession;
        private readonly AuthenticatedSession _authenticatedSession;

        public PassportDataProvider(GameSession gameSession, AuthenticatedSession authenticatedSession)
        {
            _gameSession = gameSession;
            _authenticatedSession = authenticatedSession;
        }

        public GameSession GameSession => _gameSession;
        public UserProfileModel UserProfile => _gameSession.UserProfile;
        public UserInventoryModel UserInventory => _gameSession.UserInventory;
        public GameInfoModel GameInfo => _gameSession.GameInfo;
        public AuthenticatedSession AuthenticatedSession => _authenticatedSession;
    }
}
