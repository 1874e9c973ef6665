/*
 * Shows a tooltip whose content view comes from the views factory, and finishes with a true result
 * once the tooltip hides and its disappear animation has been awaited. The views are created in
 * OnInitialize, wired and shown in OnStart, detached in OnStop and disposed in OnDispose, and each
 * step relies on the one before it.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Bsn.Nfc.Views;
using BB.UI.Controls;
using Core.Utils;

namespace BB.Features.Bsn.Nfc.Controllers
{
    public class MitzyTooltipController : ControllerWithResultBase<bool>
    {
        public sealed class Parameters
        {
            public readonly long CollectedCreditsAmount;

            public Parameters(long collectedCreditsAmount)
            {
                CollectedCreditsAmount = collectedCreditsAmount;
            }
        }
        
        private readonly Parameters _parameters;
        private readonly INewFriendsCenterViewsFactory _viewFactory;
        private IMiztyTooltipView _tooltip;
        private IMiztyTooltipContentView _content;

        public MitzyTooltipController(Parameters parameters, INewFriendsCenterViewsFactory viewFactory)
        {
            _parameters = parameters;
            _viewFactory = viewFactory;
        }

        protected override void OnInitialize()
        {
            _tooltip = _viewFactory.CreateMitzyTooltipView();
            _content = _viewFactory.CreateMitzyTooltipContentView();
            
            // Only a positive amount is passed on; for zero or less the content view keeps
            // whatever it shows by default.
            if (_parameters.CollectedCreditsAmount > 0)
            {
                _content.SetCollectedCredits(_parameters.CollectedCreditsAmount);
            }
        }

        protected override void OnStart()
        {
            // The handler is added before the tooltip is shown and removed in OnStop, so a hide is
            // only acted on while the controller is running.
            _tooltip.Hiding += OnHiding;
            _tooltip.SetContent(_content);
            ((ITooltip)_tooltip).Show(Canvas);
            _tooltip.Appear();
        }

        protected override void OnStop()
        {
            _tooltip.Hiding -= OnHiding;
            _tooltip.RemoveContent();
        
            // Removal is guarded because the tooltip may already be detached by the time the
            // controller stops.
            if (_tooltip.HasParent())
            {
                _tooltip.RemoveFromParent();
            }
        }

        protected override void OnDispose()
        {
            _tooltip.Dispose();
            _content.Dispose();
        }

        private async void OnHiding()
        {
            // The await is tied to StopToken, and the result is set only after the await returns.
            await _tooltip.DisappearAsync().WithFastCancellationSafe(StopToken);
            Complete(true);
        }
    }
}
