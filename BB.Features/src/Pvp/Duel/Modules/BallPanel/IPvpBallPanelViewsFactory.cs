/*
 * Declares async loading of ball panel assets for a theme: one ball view per ball number, the
 * panel view, and the panel UI config. The view methods wrap their results in operation results,
 * while the config is returned directly.
 */
namespace BB.Features.Pvp.Duel.Modules.BallPanel
{
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Features.Pvp.Duel.Modules.BallPanel.Views;

    using global::Core;

    internal interface IPvpBallPanelViewsFactory
    {
        Task<IOperationResult<IPvpBallView>> CreateBallViewAsync(
            string themeName,
            int ballNumber,
            CancellationToken token);

        Task<IOperationResult<IPvpBallPanelView>> CreateBallPanelViewAsync(string themeName, CancellationToken token);

        Task<PvpBallPanelUiConfig> LoadConfigAsync(string themeName, CancellationToken token);
    }
}
