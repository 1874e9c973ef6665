/*
 * Loads powerup views: fly modifiers for daub and whack-a-mole, fog views and icon views, each in
 * a user and an opponent variant, plus the powerups UI config. Modifier and fog views take a theme
 * name, icon views take a powerup model, and each creation returns an operation result under a
 * cancellation token.
 */
namespace BB.Features.Pvp.Duel.Modules.Powerups.Layout
{
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Features.Pvp.Duel.Modules.BallPanel;
    using BB.Features.Pvp.Duel.Modules.Powerups.Models;

    using global::Core;

    internal interface IPvpPowerupsViewsFactory
    {
        Task<IOperationResult<IPvpFlyPowerupModifierView>> CreateUserDaubPowerupModifierViewAsync(
            string themeName,
            CancellationToken token);

        Task<IOperationResult<IPvpFlyPowerupModifierView>> CreateUserWhackAMolePowerupModifierViewAsync(
            string themeName,
            CancellationToken token);

        Task<IOperationResult<IPvpFlyPowerupModifierView>> CreateOpponentWhackAMolePowerupModifierViewAsync(
            string themeName,
            CancellationToken token);
        
        Task<IOperationResult<IPvpFogPowerupView>> CreateUserFogPowerupViewAsync(string themeName, CancellationToken token);

        Task<IOperationResult<IPvpFogPowerupView>> CreateOpponentFogPowerupViewAsync(
            string themeName,
            CancellationToken token);

        /// <summary>
        /// Only the user variant returns IPvpUserPowerupIconView, which adds a Clicked event; the
        /// opponent icon is the base icon view.
        /// </summary>
        Task<IOperationResult<IPvpUserPowerupIconView>> CreateUserPowerupIconViewAsync(
            PvpPowerupModel model,
            CancellationToken token);

        Task<IOperationResult<IPvpPowerupIconView>> CreateOpponentPowerupIconViewAsync(
            PvpPowerupModel model,
            CancellationToken token);

        Task<IOperationResult<IPvpFlyPowerupModifierView>> CreateOpponentDaubPowerupModifierViewAsync(
            string themeName,
            CancellationToken token);

        /// <summary>
        /// Unlike the other methods, this one takes no theme name and returns the config directly
        /// instead of an operation result.
        /// </summary>
        Task<PvpPowerupsUiConfig> LoadConfigAsync(CancellationToken token);
    }
}
