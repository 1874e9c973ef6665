/*
 * The tournament popup as a cancellable content view with a result, splash and sound setters, and
 * two placeholder containers for content.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.PlayerTournament.Views
{
    public interface ITournamentPopupView : 
        IContentViewWithResult<Unit>, 
        ITournamentSplashViewSetter,
        ITournamentSoundsViewSetter,
        ICancallable
    {
        ContainerNode Placeholder { get; }
        ContainerNode ReducedPlaceholder { get; }
        /// <summary>
        /// Write-only, so the back button choice cannot be read back through this interface.
        /// </summary>
        bool ShouldHandleBackButton { set; }
    }
}
