/*
 * Declares asynchronous loads of square mark views for a named theme, one method per mark kind and
 * side. Each method returns the IPvpModifierView inside an IOperationResult instead of returning
 * the bare view, and takes a CancellationToken so the caller can stop a pending load.
 */
namespace BB.Features.Pvp.Duel.Modules.Cards.Factories
{
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Features.Pvp.Duel.Modules.Cards.Views;

    using global::Core;

    /// <summary>
    /// Creates the marks put on squares; each modifier has a user and an opponent version.
    /// </summary>
    internal interface IPvpModifierViewsFactory
    {
        Task<IOperationResult<IPvpModifierView>> CreateUserDefaultDaubModifierAsync(string themeName, CancellationToken token);

        Task<IOperationResult<IPvpModifierView>> CreateOpponentDefaultDaubModifierAsync(
            string themeName,
            CancellationToken token);

        /// <summary>
        /// Free space, mole and star follow the default daub's pattern: each takes a theme name and
        /// returns the same view type, so callers can treat every mark alike.
        /// </summary>
        Task<IOperationResult<IPvpModifierView>> CreateUserFreeSpaceModifierAsync(
            string themeName,
            CancellationToken token);

        Task<IOperationResult<IPvpModifierView>> CreateOpponentFreeSpaceModifierAsync(
            string themeName,
            CancellationToken token);

        Task<IOperationResult<IPvpModifierView>> CreateUserMoleModifierAsync(string themeName, CancellationToken token);

        Task<IOperationResult<IPvpModifierView>> CreateOpponentMoleModifierAsync(string themeName, CancellationToken token);
        
        Task<IOperationResult<IPvpModifierView>> CreateUserStarModifierAsync(string themeName, CancellationToken token);

        Task<IOperationResult<IPvpModifierView>> CreateOpponentStarModifierAsync(string themeName, CancellationToken token);
    }
}
