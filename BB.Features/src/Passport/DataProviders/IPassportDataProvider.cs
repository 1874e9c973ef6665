/*
 * Read-only source of passport data. It gives the game session, user profile, inventory, game info
 * and authenticated session, each as a get-only property.
 */
namespace BB.Features.Passport.DataProviders
{
    using BB.Features.Communication;
    using BB.Features.Models;
    using BB.Features.User.Models;
    using ContentSystem;

    public interface IPassportDataProvider
    {
        GameSession GameSession { get; }
        UserProfileModel UserProfile { get; }
        UserInventoryModel UserInventory { get; }
        GameInfoModel GameInfo { get; }
        AuthenticatedSession AuthenticatedSession { get; }
    }
}
