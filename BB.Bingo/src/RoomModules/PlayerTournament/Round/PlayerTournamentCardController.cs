/*
 * Attaches a tournament icon to one bingo card's bingo button the first time the card is
 * activated, plays a landing sound and animates the icon in for the current mode. Pressing the
 * bingo button hides the icon, and disposal removes it from the button.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.Common.Sounds;
using BB.Bingo.RoomModules.PlayerTournament.Common;
using BB.Bingo.RoomModules.PlayerTournament.Round.Views;
using BB.Bingo.Room.Common.Mods;
using BB.Controllers;
using Ioc;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PlayerTournament.Round
{
    internal class PlayerTournamentCardController : ControllerBase
    {
        private const string IconShowId = "tournament_summary_bingo_icon_lands";

        private readonly IBingoCard _card;
        private readonly IBingoSoundPlayer _soundPlayer;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IPlayerTournamentViewsFactory _tournamentViewFactory;

        /// <summary>
        /// Null until the first activation finishes loading the icon; OnDispose and the button
        /// handler check for that.
        /// </summary>
        private ITournamentCardIconView _tournamentCardIconView;

        public PlayerTournamentCardController(
            Parameters parameters,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IFeatureModsSoundPlayerProvider modsSoundPlayerProvider,
            IPlayerTournamentViewsFactory tournamentViewFactory)
        {
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _tournamentViewFactory = tournamentViewFactory;
            _card = parameters.Card;
            // The sound player comes from the mod-sounds provider keyed by
            // BingoModifiers.TournamentsTrackerFirst.
            _soundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.TournamentsTrackerFirst);
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {

        }

        protected override void OnStart()
        {
            _card.OnActivated.Fired += OnAppearingAsync;
            _card.View.BingoButtonView.Clicked += OnBingoButtonViewClicked;
        }

        protected override void OnStop()
        {
            _card.OnActivated.Fired -= OnAppearingAsync;
            _card.View.BingoButtonView.Clicked -= OnBingoButtonViewClicked;
        }

        protected override void OnDispose()
        {
            if (_tournamentCardIconView != null)
            {
                _card.View.BingoButtonView.RemoveChild(_tournamentCardIconView);
            }
        }

        private async Task OnAppearingAsync()
        {
            // Unsubscribes itself before awaiting, so later activations of the same card never
            // create a second icon.
            _card.OnActivated.Fired -= OnAppearingAsync;

            var opResult = await _tournamentViewFactory.CreateTournamentCardIconViewAsync(StopToken);
            // The controller can stop or be disposed while the view loads; in that case, or on
            // cancellation, the icon is not attached.
            if (!IsControllerAlive || opResult.IsCancelled)
            {
                return;
            }

            _tournamentCardIconView = opResult.Result;
            _card.View.BingoButtonView.AddChild(_tournamentCardIconView);
            _soundPlayer.PlaySound(IconShowId);

            // The zero-based mode index is passed as is; the icon view maps it to its own
            // one-based mode states.
            await _tournamentCardIconView.ShowAsync(_bffModuleInfoProvider.GetCurrentModeIndex());
        }

        /// <summary>
        /// Carries the card this controller instance works on.
        /// </summary>
        public class Parameters
        {
            public readonly IBingoCard Card;

            public Parameters(IBingoCard card)
            {
                Card = card;
            }
        }

        private async void OnBingoButtonViewClicked(RoomBasis.BingoCards.Card.BingoButton.BingoButtonClickInitiator initiator)
        {
            // Clicks before the icon has loaded do nothing.
            if (_tournamentCardIconView != null)
            {
                await _tournamentCardIconView.HideAsync();
            }
        }
    }
}
