/*
 * The won tab of a player tournament. Setter interfaces cover the popup, user info, buttons, check
 * box, logo, particles and sounds, alongside collect and close events, the share check box state
 * and the place to display.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using BB.Features.Views.Components;
using Monosyne.Scene.V3;

namespace BB.Features.PlayerTournament.Tabs.Won.Views
{
    public interface IWonTabView :
        IContentView,
        ITournamentPopupViewSetter,
        ITournamentUserInfoViewSetter,
        ITournamentButtonsViewSetter,
        ITournamentCheckBoxViewSetter,
        ITournamentLogoViewSetter,
        ITournamentParticleViewSetter,
        ITournamentSoundsViewSetter
    {
        event Action CollectClicked;
        event Action CloseClicked;
        
        bool IsShareCheckBoxChecked { get; }
        IRewardsComponent RewardsComponent { get; }

        void SetPlace(int place);
        /// <summary>
        /// The caller passes in a callback for when rewards arrive and a token that can cancel the
        /// animation.
        /// </summary>
        Task PlayWinAnimationAsync(IContentView[] rewardViews, AbstractNode target, ContainerNode flyCanvas, Action onRewardsArrivedAction, CancellationToken token);
    }
}
