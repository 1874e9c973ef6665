/*
 * The participants tab of a player tournament as one view contract. It combines a content view, a
 * countdown view and setter interfaces, so one object takes the popup, badge, buttons, timer,
 * scroll, logo, particle and sound parts. It also holds its own participants data, its rewards and
 * its info and close click events.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.PlayerTournament.Common.Countdown;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using BB.Features.PlayerTournament.Tabs.Participants.Common;
using BB.Features.Views.Components;
using Monosyne.MVC;
using Monosyne.Scene.V3;

namespace BB.Features.PlayerTournament.Tabs.Participants.Views
{
    public interface IParticipantsTabView :
        IContentView,
        ITournamentCountdownView,
        ITournamentPopupViewSetter,
        ITournamentBadgeViewSetter,
        ITournamentPopupInfoButtonViewSetter,
        ITournamentTimerViewSetter,
        ITournamentScrollViewSetter,
        ITournamentLogoViewSetter,
        ITournamentParticleViewSetter,
        ITournamentSoundsViewSetter,
        ITournamentPopupCloseButtonViewSetter
    {
        event System.Action InfoClicked;
        event System.Action CloseClicked;
        
        ContainerNode TooltipPlaceholder { get; }
        IRewardsComponent Rewards { get; }
        
        /// <summary>
        /// Returns the same interface type, so further calls can be chained on the result.
        /// </summary>
        IParticipantsTabView WithRank(int rank);
        void SetDataModel(ParticipantsDataModel dataModel);
        Task AnimateParticipantItemsAsync();
        void ScrollToIndex(Index index);
        void HideRewardsText();
    }
}
