/*
 * Shows a chef dock icon's state for an Item. Each Update resets the countdown and icon state,
 * refreshes the badges and garden indicator, and then picks one icon state in priority order:
 * pantry pass, completed mission, available chest, or a running chest countdown. An in-progress
 * mission that is flagged for display also raises MissionProgressionShown and runs the progress
 * bar. When the countdown stops, the stored item's bonus is marked available and CountdownStopped
 * is raised.
 */
using BB.Assets;
using BB.Features.Chef.Domain.Models;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Scene.Components;

namespace BB.Features.Chef.External.FeaturedDocks
{
    internal class ChefDockView : UiControl, IChefDockView
    {
        /// <summary>
        /// Empty default delegates let the view raise these events with no subscribers.
        /// </summary>
        public event Action CountdownStopped = () => { };
        public event Action MissionProgressionShown = () => { };

        private readonly IControlComponentHolder _iconState;

        private readonly IChefDockIconBadgesComponent _badgesComponent;

        private readonly Countdown _chestCountdown;

        private readonly IChefDockIconGardenIndicatorComponent _gardenIndicatorComponent;

        private readonly IChefDockIconMissionIndicatorComponent _missionIndicatorComponent;

        private readonly CancellationTokenSource _cancellationTokenSource;

        private Item _item;

        public ChefDockView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            Func<ContainerNode, IChefDockIconBadgesComponent> badgesComponentFactory,
            Func<ContainerNode, IChefDockIconGardenIndicatorComponent> gardenIndicatorComponentFactory,
            Func<ContainerNode, IChefDockIconMissionIndicatorComponent> missionIndicatorComponentFactory) :
            base(rootNode, contentManager)
        {
            var framePulse = rootNode.GetFramePulse();

            // Uses FindById rather than the verifying lookup used elsewhere.
            _iconState = rootNode.FindById<IControlComponentHolder>("fd_icon_states");

            _badgesComponent = badgesComponentFactory(rootNode);
            
            // The countdown is driven by the root node's frame pulse; OnChestCountdownStopped
            // reacts when it ends.
            _chestCountdown = new Countdown(framePulse, 1000, 1000); 
            _chestCountdown.Stopped += OnChestCountdownStopped;

            _gardenIndicatorComponent = gardenIndicatorComponentFactory(rootNode);
            _missionIndicatorComponent = missionIndicatorComponentFactory(rootNode);

            _cancellationTokenSource = new CancellationTokenSource();
        }

        public async void Update(Item item)
        {
            _item = item;

            // Reset runs first so an earlier countdown or icon state does not carry over; an item
            // with no pass, no completed mission and no bonus ends in "default_fd".
            Reset();

            _badgesComponent.Update(item.Badges);

            var gardenStatus = item.GardenStatus;
            // Reset does not touch the garden indicator, so an item without a garden status keeps
            // the earlier indicator values.
            if (gardenStatus != null)
            {
                _gardenIndicatorComponent.Update(gardenStatus.IsReadyForCollecting, gardenStatus.IsReadyForWatering);
            }

            // && binds tighter than ||, so this holds when any listed pass is active or the
            // benefit is active; a pantry pass wins over a completed mission, which wins over the
            // bonus.
            if (item.ChefPantryPasses != null && item.ChefPantryPasses.Any(p => p.IsActive) || item.ChefPantryPassBenefit != null && item.ChefPantryPassBenefit.IsActive)
                ShowPantryPass();
            else if (item.ChefMissionStatus?.Mission.State == ChefMissionState.Completed)
                ShowMissionCompletedChest();
            else if (item.Bonus != null)
            {
                var bonus = item.Bonus;
                // An unavailable bonus with an undefined end time starts no countdown and leaves
                // the default state.
                if (bonus.Available) ShowChest();
                else if (bonus.TimerEndTime != Time.UndefinedTime) _chestCountdown.Start(bonus.TimerEndTime);
            }

            // This check is separate from the icon state chain; the event is raised before the
            // progress bar animation is awaited.
            if (item.ChefMissionStatus?.Mission.State == ChefMissionState.InProgress &&
                item.ChefMissionStatus.ShowMissionProgression)
            {
                MissionProgressionShown();
                await ShowMissionProgressAsync(item.ChefMissionStatus.Mission);
            }
        }

        protected override void OnDispose()
        {
            _badgesComponent.Dispose();
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _chestCountdown.Stopped -= OnChestCountdownStopped;
            _chestCountdown.Dispose();
            _missionIndicatorComponent.Dispose();
            base.OnDispose();
        }

        private void Reset()
        {
            _chestCountdown.Reset();
            _iconState.ToState("default_fd");
        }

        private void ShowPantryPass()
        {
            _iconState.ToState("golden_pantry_fd");
        }

        private void ShowChest()
        {
            _iconState.ToState("chest_fd");
        }

        private void ShowMissionCompletedChest()
        {
            _iconState.ToState("mission_fd");
        }

        private Task ShowMissionProgressAsync(ChefMissionModel missionStatus)
        {
            _missionIndicatorComponent.Update(missionStatus.State, missionStatus.CurrentBingoCount,
                missionStatus.TotalBingoCount, missionStatus.NextMissionStartTime);
            return _missionIndicatorComponent.ShowProgressBarAsync();
        }

        /// <summary>
        /// The chest is shown only when no pantry pass tooltip is current, but the bonus is marked
        /// available either way, so a later Update with the same item picks the chest.
        /// </summary>
        private void OnChestCountdownStopped(TimeSpan time)
        {
            if (_item.TooltipsPantryPass.CurrentTooltipPantryPassId == null)
            {
                ShowChest();
            }

            _item.Bonus.Available = true;
            CountdownStopped();
        }
    }
}
