/*
 * Command that plays the economy change animation into a placeholder node for a given source,
 * cancellably. It optionally takes a loading overlay disposable, which defaults to null.
 */
namespace BB.Features.EconomyChange
{
    using System.Threading;
    using System.Threading.Tasks;
    using Monosyne.Scene.V3;

    internal interface IShowEconomyChangeAnimationCommand
    {
        Task ExecuteAsync(
            ContainerNode placeHolder,
            EconomyChangeAnimationSource source,
            CancellationToken token,
            System.IDisposable loadingOverlay = null);
    }
}
