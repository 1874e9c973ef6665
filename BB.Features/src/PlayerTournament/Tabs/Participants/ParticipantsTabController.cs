/*
 * Builds and runs the participants tab of a player tournament popup. OnInitialize creates the tab
 * view from the facade's theme settings, fills a data model with participant rows and prize-tier
 * separator rows, and creates a chest tooltip view. OnStart hooks the view's buttons, registers
 * the view with the countdown updater and the canvas, scrolls to the current player, sets up
 * rewards and then animates the rows. OnStop reverses the hooks and registrations, and OnDispose
 * frees both views. OnInitialize must run before OnStart, because OnStart reads the view and the
 * data model that it sets.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Infra;
using BB.Features.PlayerTournament.Common.Countdown;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using BB.Features.PlayerTournament.Common.ViewBuilding.Views;
using BB.Features.PlayerTournament.Events;
using BB.Features.PlayerTournament.Models;
using BB.Features.PlayerTournament.Popups.Paytable;
using BB.Features.PlayerTournament.Tabs.Participants.Common;
using BB.Features.PlayerTournament.Tabs.Participants.Models;
using BB.Features.PlayerTournament.Tabs.Participants.Views;
using BB.Features.Rewards.Command;
using BB.Utils;
using Monosyne.Components;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.PlayerTournament.Tabs.Participants
{
    public class ParticipantsTabController : ControllerBase
    {
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly ITournamentViewFactory _tournamentViewFactory;
        private readonly ITournamentFacade _tournamentFacade;
        private readonly ITournamentCountdownUpdater _tournamentCountdownUpdater;
        private readonly IOpenPlayerTournamentPaytableCommand _openPlayerTournamentPaytableCommand;
        private readonly IUiFactory _uiFactory;
        private readonly ITournamentResourcePathResolver _tournamentResourcePathResolver;

        private IParticipantsTabView _view;
        /// <summary>
        /// Built once in OnInitialize and read again in OnStart to find the current player's row.
        /// </summary>
        private ParticipantsDataModel _participantsDataModel;
        private ITournamentRewardContainerTooltipView _tooltipView;

        public ParticipantsTabController(
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            ITournamentViewFactory tournamentViewFactory,
            ITournamentFacade tournamentFacade,
            ITournamentCountdownUpdater tournamentCountdownUpdater,
            IOpenPlayerTournamentPaytableCommand openPlayerTournamentPaytableCommand,
            IUiFactory uiFactory,
            ITournamentResourcePathResolver tournamentResourcePathResolver)
        {
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _tournamentViewFactory = tournamentViewFactory;
            _tournamentFacade = tournamentFacade;
            _tournamentCountdownUpdater = tournamentCountdownUpdater;
            _openPlayerTournamentPaytableCommand = openPlayerTournamentPaytableCommand;
            _uiFactory = uiFactory;
            _tournamentResourcePathResolver = tournamentResourcePathResolver;
        }

        protected override void OnInitialize()
        {
            // The view is styled by the facade's theme, inflow type, style configs and badge, and
            // then given the player's rank.
            _view = _tournamentViewFactory
                .CreateView<IParticipantsTabView>(
                    _tournamentFacade.ThemeId,
                    _tournamentFacade.InflowType,
                    _tournamentFacade.StyleConfigs,
                    _tournamentFacade.BadgeId)
                .WithRank(_tournamentFacade.PlayerRank);

            var items = CreateViewModels();
            _participantsDataModel = new ParticipantsDataModel(items);
            _view.SetDataModel(_participantsDataModel);

            _tooltipView = _uiFactory
                .Create<ITournamentRewardContainerTooltipView>(_tournamentResourcePathResolver.ResolveChestTooltipPath(_tournamentFacade.ThemeId), true);
        }

        protected override async void OnStart()
        {
            _view.InfoClicked += OnInfoClicked;
            _view.CloseClicked += OnCloseClicked;

            _tournamentCountdownUpdater.AddViewForProcessing(_view);
            Canvas.AddChild(_view);

            // The row is matched by the IsCurrentPlayer flag, which CreateViewModels sets by
            // comparing each participant's id with the player id.
            var currentPlayerIndex = _participantsDataModel.IndexOf(item => item is ParticipantViewModel {IsCurrentPlayer: true});
            _view.ScrollToIndex(new Index(currentPlayerIndex));

            await _setupRewardsComponentCommand.ExecuteAsync(_view.Rewards, _tournamentFacade.PlayerParticipantsTabRewards, StopToken);
            // The controller can stop or be disposed while the rewards setup is awaited, so the
            // rest of the method must not touch the view after that.
            if (IsControllerDead)
            {
                return;
            }

            // With an empty reward list for this tab, the rewards caption is hidden rather than
            // shown over nothing.
            if (_tournamentFacade.PlayerParticipantsTabRewards.Length == 0)
            {
                _view.HideRewardsText();
            }

            // Row animation starts only after the rewards setup has finished.
            await _view.AnimateParticipantItemsAsync();
        }

        protected override void OnStop()
        {
            // Undoing each subscription and registration from OnStart keeps a restarted controller
            // from handling a click twice.
            _view.InfoClicked -= OnInfoClicked;
            _view.CloseClicked -= OnCloseClicked;

            _tournamentCountdownUpdater.RemoveViewFromProcessing(_view);
            Canvas.RemoveChild(_view);
        }

        protected override void OnDispose()
        {
            _view.Dispose();
            _tooltipView.Dispose();
        }

        private void OnCloseClicked()
        {
            // The close request bubbles up to the parent controllers; this tab does not close the
            // popup itself.
            DispatchBubblingEvent(CloseTournamentPopupEvent.Default);
        }

        private async void OnInfoClicked()
        {
            // The using declaration disposes the child context only after the paytable command's
            // await completes.
            using var childViewContext = ViewContext.CreateChild();
            await _openPlayerTournamentPaytableCommand.ExecuteAsync(this, childViewContext);
        }

        private IList<ViewModelBase> CreateViewModels()
        {
            var viewModels = _tournamentFacade.Participants
                .Select(p => new ParticipantViewModel
                {
                    Id = p.UserId,
                    Name = PrepareUserName(p),
                    Points = p.Points,
                    Rank = p.Rank,
                    IsCurrentPlayer = p.UserId == _tournamentFacade.PlayerId,
                    Avatar = p.Avatar,
                })
                .ToList<ViewModelBase>();
            
            // Each separator's Number is its 1-based position in the prize table as given, before
            // any sorting.
            viewModels.AddRange(_tournamentFacade.PrizeTable.Select((p, i) => new SeparatorViewModel
            {
                Number = i + 1,
                StartRank = p.StartRank,
                Description = p.Description,
                Rewards = p.Rewards
            }));

            // Sorting merges the separators into the participant order, and the trim below then
            // drops every row after the last participant. For example, with participants ranked 1
            // to 5 and tiers starting at ranks 1, 4 and 10, a separator that sorts after rank 5 is
            // removed.
            viewModels.Sort(new ParticipantsAndSeparatorsViewModelComparer());
            var lastParticipantViewModelIndex = viewModels.FindLastIndex(vm => vm is ParticipantViewModel);
            // With no participant rows, FindLastIndex returns -1, so RemoveRange(0, Count) empties
            // the whole list.
            viewModels.RemoveRange(lastParticipantViewModelIndex + 1, viewModels.Count - lastParticipantViewModelIndex - 1);

            return viewModels;
        }
        
        /// <summary>
        /// First "X" and last "Y" give "X Y". First "X" with an empty last name gives "X". An empty
        /// or null first name gives "Guest_" plus the user id, and the last name is then ignored.
        /// </summary>
        private static string PrepareUserName(PlayerModel player)
        {
            return !string.IsNullOrEmpty(player.UserFirstName)
                ? player.UserFirstName + (string.IsNullOrEmpty(player.UserLastName) ? string.Empty : " " + player.UserLastName)
                : $"Guest_{player.UserId}";
        }
    }
}
