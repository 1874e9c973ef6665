/*
 * Runs the progress-style pre-round widget. It puts the progress view on the canvas and, when a
 * tier is InProgress, takes that tier's component and builds the enlarged popup for it. Creation
 * is sequential. The mode-switch and button handlers are attached only once the popup exists and
 * are detached before it is disposed, so they use it without null checks.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomModules.WomenSoccer.Common;
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;
using BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views;
using BB.Commands;
using BB.Controllers;
using BB.UI.ShowingBehavior;
using BB.Utils;
using ContentSystem.Scenes;
using Core.Utils;
using Monosyne.Components;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget
{
    internal class WomenSoccerPreRoundProgressWidgetController : ControllerBase
    {
        private readonly IWomenSoccerViewsFactory _womenSoccerViewsFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly BingoEventAggregator _bingoEventAggregator;
        

        private readonly WomenSoccerProgressModel _progressModel;
        private readonly WomenSoccerConfig _config;
        private readonly int _currentTierIndex;

        private IWomenSoccerPreRoundProgressWidgetView _progressWidgetView;
        private IWomenSoccerPreRoundTierProgressWidgetView _currentTierWidgetView;
        private IWomenSoccerPreRoundMaximizedWidgetView _maximizedWidgetView;
        
        public WomenSoccerPreRoundProgressWidgetController(
            IWomenSoccerViewsFactory womenSoccerViewsFactory,
            IWomenSoccerInfoProvider womenSoccerInfoProvider, 
            IShowPopupCommand showPopupCommand,
            BingoEventAggregator bingoEventAggregator)
        {
            _womenSoccerViewsFactory = womenSoccerViewsFactory;
            _showPopupCommand = showPopupCommand;
            _bingoEventAggregator = bingoEventAggregator;
            _progressModel = womenSoccerInfoProvider.ProgressModel;
            _config = womenSoccerInfoProvider.Config;
            // This index selects both the tier component and the popup's tier model; without an
            // InProgress tier it is -1 and neither is set up.
            _currentTierIndex = _progressModel.Tiers.IndexOf(x => x.State == WomenSoccerTierState.InProgress);
        }
        
        public override bool HasFastInitialization => true;
        private bool IsWidgetActive => _progressWidgetView != null;

        protected override void OnInitialize()
        {
            
        }

        protected override async void OnStart()
        {
            await CreateProgressWidgetViewAsync();
            // The popup is built only after the progress view succeeded, because its open button
            // is on the tier component taken from that view.
            if(IsWidgetActive && _currentTierIndex >= 0)
            {
                await CreateMaximizedWidgetViewAsync();
            }
        }
        
        protected override void OnStop()
        {
            // The popup is only ever created after the progress view, so it is removed only when
            // that view is present.
            if (IsWidgetActive)
            {
                RemoveProgressWidgetView();
                if (_maximizedWidgetView != null)
                {
                    RemoveMaximizedWidgetView();
                }
            }
        }

        protected override void OnDispose()
        {
            
        }

        private async Task CreateProgressWidgetViewAsync()
        {
            var result = await _womenSoccerViewsFactory.CreatePreRoundProgressWidgetViewAsync(_progressModel, StopToken);
            if (result.IsCancelled)
            {
                return;
            }

            _progressWidgetView = result.Result;
            Canvas.AddChild(_progressWidgetView);
            // This assumes TierComponents is ordered like the model's Tiers, so the same index
            // picks the matching component.
            if (_currentTierIndex >= 0)
            {
                _currentTierWidgetView = _progressWidgetView.TierComponents[_currentTierIndex];
            }
        }

        private void RemoveProgressWidgetView()
        {
            Canvas.RemoveChild(_progressWidgetView, ComponentRemoveMode.DisposeAndDestroy);
            _progressWidgetView = null;
        }

        private async Task CreateMaximizedWidgetViewAsync()
        {
            var tierProgressModel = _progressModel.Tiers[_currentTierIndex];
            var result = await _womenSoccerViewsFactory.CreatePreRoundMaximizedWidgetViewAsync(tierProgressModel, _config, StopToken);
            if (result.IsCancelled)
            {
                return;
            }

            _maximizedWidgetView = result.Result;
            
            // The handlers are wired here, after _maximizedWidgetView is set, so no event can
            // reach them before the popup exists.
            _bingoEventAggregator.Room.PurchaseBundlesModeSwitched.Subscribe(OnPurchaseBundlesModeSwitched);
            _currentTierWidgetView.ButtonClicked += OnWidgetClicked;
        }

        private void RemoveMaximizedWidgetView()
        {
            _bingoEventAggregator.Room.PurchaseBundlesModeSwitched.Unsubscribe(OnPurchaseBundlesModeSwitched);
            _currentTierWidgetView.ButtonClicked -= OnWidgetClicked;
            // The handlers are detached above before disposal, so none of them runs on a disposed
            // view.
            _maximizedWidgetView.Dispose();
            _maximizedWidgetView = null;
        }
        
        private void OnPurchaseBundlesModeSwitched(int modeIndex)
        {
            // Forwards the room's newly selected mode to the popup.
            _maximizedWidgetView.SetMode(modeIndex);
        }
        
        private async void OnWidgetClicked()
        {
            // The button stays disabled while the popup is open and is re-enabled only if the
            // controller is still alive after the popup closes.
            _currentTierWidgetView.SetButtonEnabled(false);
            await _showPopupCommand.ShowPopupAsync(this, _maximizedWidgetView, new WomenSoccerPreRoundMaximizedWidgetPopupBehavior(_maximizedWidgetView, false));
            if(IsControllerAlive)
            {
                _currentTierWidgetView.SetButtonEnabled(true);
            }
        }
    }
}
