/*
 * Controller for an album's action bar. It turns the view's rules and magic wheel clicks into
 * bubbling events and sets up the magic wheel from the session's crafting data. When a crafting
 * campaign has an expiration, a countdown driven by the view's frame pulse writes the remaining
 * time to the timer text and hides the timer when it stops. Handlers are attached in OnStart and
 * detached in OnStop in reverse order, and the countdown is disposed in OnDispose.
 */
using System;
using BB.Controllers;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Layout.Common.Views;
using BB.Features.Albums.Common.Layout.Crafting;
using BB.Features.Utils;
using BB.Utils;

namespace BB.Features.Albums.Common.Layout.Common.Controllers
{
    internal class ActionBarController : ControllerBase
    {
        public class Parameters
        {
            public readonly IActionBarView View;

            public Parameters(IActionBarView view)
            {
                View = view;
            }
        }
        
        #region Fields

        private readonly IActionBarView _view;
        private readonly AlbumSession _albumSession;
        private readonly Countdown _countdown;

        #endregion Fields

        public ActionBarController(Parameters parameters, AlbumSession albumSession)
        {
            _albumSession = albumSession;
            _view = parameters.View;
            // The view must already expose its frame pulse, because the countdown is built from it
            // here.
            _countdown = new Countdown(_view.FramePulse);
        }

        #region Overrides

        public override bool HasFastInitialization => true;

        /// <summary>
        /// Nothing is needed here; all setup happens in OnStart.
        /// </summary>
        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _view.RulesClicked += OnRulesClicked;
            _view.MagicWheelClicked += OnMagicWheelClicked;
            _countdown.Updated += OnUpdated;
            _countdown.Stopped += OnStopped;
            // Runs after the countdown handlers are attached, so updates raised once the countdown
            // starts reach OnUpdated.
            InitializeView();
        }

        protected override void OnStop()
        {
            _countdown.Stopped -= OnStopped;
            _countdown.Updated -= OnUpdated;
            _view.MagicWheelClicked -= OnMagicWheelClicked;
            _view.RulesClicked -= OnRulesClicked;
        }

        protected override void OnDispose()
        {
            _countdown.Dispose();
        }

        private void OnRulesClicked()
        {
            DispatchBubblingEvent(RulesButtonClickedEvent.Default);
        }
        
        private void OnMagicWheelClicked()
        {
            DispatchBubblingEvent(MagicWheelButtonClickedEvent.Default);
        }

        private void OnUpdated(TimeSpan timeSpan)
        {
            var countdown = TimeFormatter.ToWeeklyCountdown(timeSpan);

            _view.TimerText = countdown;
        }

        /// <summary>
        /// Only the timer is hidden when time runs out; the new tag keeps whatever state it had.
        /// </summary>
        private void OnStopped(TimeSpan timeSpan)
        {
            _view.TimerVisible = false;
        }

        #endregion Overrides

        
        /// <summary>
        /// Missing or disabled crafting data hides the wheel and returns, leaving the timer and tag
        /// untouched. Otherwise, an active campaign shows the timer, hides the new tag and starts
        /// the countdown; without one, the timer is hidden and the new tag follows is_new. The spin
        /// indication then follows eligible_to_spin.
        /// </summary>
        private void InitializeView()
        {
            var craftingDto = _albumSession.CraftingInflow;

            if (craftingDto == null || !craftingDto.enabled)
            {
                _view.HideMagicWheel();
                return;
            }
            
            _view.ShowMagicWheel();

            if (craftingDto.TryGetActiveCampaignExpiration(out var expiration))
            {
                _view.TimerVisible = true;
                _view.NewTagVisible = false;
                _countdown.Start(expiration);
            }
            else
            {
                _view.TimerVisible = false;
                _view.NewTagVisible = craftingDto.is_new;
            }

            if (craftingDto.eligible_to_spin)
            {
                _view.ShowMagicWheelIndication();
                return;
            }
            
            _view.HideMagicWheelIndication();
        }
    }
}
