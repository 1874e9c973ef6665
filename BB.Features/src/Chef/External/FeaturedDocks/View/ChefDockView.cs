/*
 * Drives the chef featured-dock icon. Each Update resets the icon, refreshes the badges and the
 * garden indicator, then picks one icon state by priority from the item's pantry passes, mission
 * status and bonus chest. When the bonus is not yet available but has a defined end time, a
 * countdown runs; when it stops, the icon switches to the chest, the bonus is marked available and
 * CountdownStopped is raised. Mission progress is pushed separately through
 * ShowMissionProgressAsync, and OnDispose tears down the subcomponents and the countdown.
 */
using System;
using System.Linq;
using System.Threading;
using BB.Assets;
using BB.Features.Chef.Domain.Models;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Utils;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.FeaturedDocks.View {
    internal class ChefDockView : UiControl, IChefDockView {
        private readonly IControlComponentHolder _iconState;
        private readonly IChefDockIconBadgesComponent _badgesComponent;
        private readonly Countdown _chestCountdown;
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly IChefDockIconGardenIndicatorComponent _gardenIndicatorComponent;
        private readonly IChefDockIconMissionIndicatorComponent _missionIndicatorComponent;

        private Item _item;

        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check even
        /// when nobody has subscribed.
        /// </summary>
        public event Action CountdownStopped = () => { };
        public event Action ViewUpdated = () => { };

        public ChefDockView(
            ContainerNode rootNode, IHierarchicContentManager contentManager,
            Func<ContainerNode, IChefDockIconBadgesComponent> badgesComponentFactory,
            Func<ContainerNode, IChefDockIconGardenIndicatorComponent> gardenIndicatorComponentFactory,
            Func<ContainerNode, IChefDockIconMissionIndicatorComponent> missionIndicatorComponentFactory
        ) : base(rootNode, contentManager) {
            var framePulse = rootNode.GetFramePulse();

            _iconState = rootNode.FindById<IControlComponentHolder>("fd_icon_states");
            _badgesComponent = badgesComponentFactory(rootNode);
            _chestCountdown = new Countdown(framePulse, 1 * 1000);
            // The countdown handler is attached once here and detached in OnDispose; Update only
            // resets the countdown and restarts it when needed.
            _chestCountdown.Stopped += OnChestCountdownStopped;
            _gardenIndicatorComponent = gardenIndicatorComponentFactory(rootNode);
            _missionIndicatorComponent = missionIndicatorComponentFactory(rootNode);
            _cancellationTokenSource = new CancellationTokenSource();
        }

        public void Update(Item item) {
            _item = item;

            // Reset runs first, so a countdown started for a previous item is cleared, and the
            // icon stays at default_fd if none of the branches below match.
            Reset();
            _badgesComponent.Update(item.Badges);

            var garden = item.GardenStatus;

            // With no garden status, the garden indicator is left as it was.
            if (garden != null)
                _gardenIndicatorComponent.Update(garden.IsReadyForCollecting, garden.IsReadyForWatering);

            // Priority order: an active pantry pass or an active pass benefit beats a completed
            // mission, which beats the bonus chest. For example, an item with an active benefit
            // and an available bonus shows golden_pantry_fd and never starts the chest countdown.
            if ((item.ChefPantryPasses != null && item.ChefPantryPasses.Any(p => p.IsActive)) ||
                (item.ChefPantryPassBenefit != null && item.ChefPantryPassBenefit.IsActive))
                ShowPantryPass();
            else if (item.ChefMissionStatus?.Mission.State == ChefMissionState.Completed)
                ShowMissionCompletedChest();
            else if (item.Bonus != null)
                TryShowChest(item.Bonus);
            
            ViewUpdated();
        }

        private void TryShowChest(FeaturedDocksBonusModel bonus) {
            // A bonus that is unavailable and has an undefined end time leaves the default icon
            // and starts no countdown.
            if (bonus.Available)
                ShowChest();
            else if (bonus.TimerEndTime != Time.UndefinedTime)
                _chestCountdown.Start(bonus.TimerEndTime);
        }

        public System.Threading.Tasks.Task ShowMissionProgressAsync(ChefMissionModel model) {
            // The indicator receives the state, bingo counts and next start time first, so the
            // returned progress-bar task shows the fresh values.
            _missionIndicatorComponent.Update(model.State, model.CurrentBingoCount, model.TotalBingoCount, model.NextMissionStartTime);
            
            return _missionIndicatorComponent.ShowProgressBarAsync();
        }

        protected override void OnDispose() {
            _badgesComponent.Dispose();
            // The token source is cancelled before it is disposed, and the countdown handler is
            // detached before the countdown itself is disposed.
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _chestCountdown.Stopped -= OnChestCountdownStopped;
            _chestCountdown.Dispose();
            _missionIndicatorComponent.Dispose();

            base.OnDispose();
        }

        private void Reset() {
            _chestCountdown.Reset();
            _iconState.ToState("default_fd");
        }

        private void ShowPantryPass() {
            _iconState.ToState("golden_pantry_fd");
        }

        private void ShowChest() {
            _iconState.ToState("chest_fd");
        }

        private void ShowMissionCompletedChest() {
            _iconState.ToState("mission_fd");
        }

        private void OnChestCountdownStopped(TimeSpan time) {
            // The chest icon appears only when no pantry-pass tooltip is current. The bonus is
            // flagged available either way, so a later Update with this same item goes through the
            // ShowChest branch of TryShowChest.
            if (_item.TooltipsPantryPass.CurrentTooltipPantryPassId == null) ShowChest();
            _item.Bonus.Available = true;
            CountdownStopped();
        }
    }
}
