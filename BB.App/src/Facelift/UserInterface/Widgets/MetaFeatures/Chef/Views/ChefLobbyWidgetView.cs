/*
 * Drives the chef lobby widget's scene nodes. Two state machines found by id select the lock state
 * and the normal or coming-soon look. Four sub-components built from the root node handle badges,
 * the top indicator, the garden and mission progress, and a countdown tracks the bonus timer.
 * UpdateAsync rebuilds the display from a ChefFeaturedModel on each call, starting from a reset.
 * Button clicks, the end of an unlocking transition and the countdown stopping are reported upward
 * through events.
 */
using BB.Assets;
using BB.Features.Chef.Domain.Models;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures.Chef.Views
{
    internal class ChefLobbyWidgetView : UiControl, IChefLobbyWidgetView
    {
        private readonly IControlComponentHolder _availabilityStates;
        private readonly IControlComponentHolder _widgetStates;

        private readonly IChefWidgetBadgesComponent _badgesComponent;
        private readonly IChefWidgetAdditionalItemComponent _additionalItemComponent;
        private readonly IChefWidgetGardenIndicatorComponent _gardenIndicatorComponent;
        private readonly IChefWidgetMissionIndicatorComponent _missionIndicatorComponent;
        
        private readonly Countdown _chestCountdown;

        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscribers does not
        /// throw.
        /// </summary>
        public event Action Clicked = () => { };
        public event Action IconUnlocked = () => { };
        public event Action CountdownStopped  = () => { };
        public event Action ChestCountdownStopped = () => { };


        public ChefLobbyWidgetView(
            ContainerNode rootNode, 
            Monosyne.Content.IHierarchicContentManager contentManager,
            Func<AbstractNode, IChefWidgetBadgesComponent> badgesComponentFactory,
            Func<AbstractNode, IChefWidgetAdditionalItemComponent> additionalItemComponentFactory,
            Func<AbstractNode, IChefWidgetGardenIndicatorComponent> gardenIndicatorComponentFactory,
            Func<AbstractNode, IChefWidgetMissionIndicatorComponent> missionIndicatorComponentFactory) 
            : base(rootNode, contentManager)
        {
            _availabilityStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("chef_btn_view_stm");
            _widgetStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("chef_stm");

            // The countdown is driven by the availability state machine's frame pulse, and its
            // stop is forwarded as ChestCountdownStopped through OnChestCountdownStopped.
            _chestCountdown = new Countdown(_availabilityStates.FramePulse, 1000, 1000);
            _chestCountdown.Stopped += OnChestCountdownStopped;

            _badgesComponent = badgesComponentFactory(rootNode);
            _additionalItemComponent = additionalItemComponentFactory(rootNode);
            _gardenIndicatorComponent = gardenIndicatorComponentFactory((rootNode));
            _missionIndicatorComponent = missionIndicatorComponentFactory(rootNode);
            
            rootNode.FindByIdAndVerify<AbstractButtonNode>("chef_btn").Clicked += () => Clicked();
        }

        public async Task UpdateAsync(ChefFeaturedModel featuredModel)
        {
            // Reset stops the countdown and empties the top indicator first, so a chest or running
            // timer from the previous model does not survive when the new model selects nothing.
            // The garden indicator is not reset and keeps its last state when GardenStatus is
            // null.
            Reset();

            // Awaited so that an unlocking transition finishes, and IconUnlocked fires, before the
            // rest of the widget is filled.
            await SetLockStateAsync(featuredModel.LockState);
            _badgesComponent.Update(featuredModel.Badges);
            ToggleAvailability(featuredModel.IsAvailable);

            var gardenStatus = featuredModel.GardenStatus;
            if (gardenStatus != null)
            {
                _gardenIndicatorComponent.Update(
                    gardenStatus.IsReadyForCollecting,
                    gardenStatus.IsReadyForWatering);
            }
            
            var missionInfo = featuredModel.ChefMissionStatus;

            var isAnyPantryPassActive =
                featuredModel.ChefPantryPasses != null &&
                featuredModel.ChefPantryPasses.Any(p => p.IsActive);

            var isPantryPassBenefitActive =  featuredModel.ChefPantryPassBenefit != null &&
                                            featuredModel.ChefPantryPassBenefit.IsActive;

            // The top indicator follows a priority: an active pantry pass or pass benefit first,
            // then a cleared mission chest, then the bonus chest if it is available, and otherwise
            // a countdown to the bonus timer end. For example, with no active pass, an uncleared
            // mission and a bonus that is not available but has a defined TimerEndTime, the
            // countdown starts and the indicator stays empty.
            if (isAnyPantryPassActive || isPantryPassBenefitActive)
            {
                _additionalItemComponent.ShowPantryPass();
            }
            else if (missionInfo?.Mission.State == ChefMissionState.Cleared)
            {
                _additionalItemComponent.ShowMissionCompletedChest();
            }
            else if (featuredModel.Bonus != null)
            {
                var bonus = featuredModel.Bonus;

                if (bonus.Available)
                {
                    _additionalItemComponent.ShowChest();
                }
                else if (bonus.TimerEndTime != Time.UndefinedTime)
                {
                    _chestCountdown.Start(bonus.TimerEndTime);
                }
            }
        }

        public void ShowChest()
        {
            _additionalItemComponent.ShowChest();
        }

        /// <summary>
        /// Loads the state, the bingo counts and the next start time into the mission indicator,
        /// then returns the indicator's progress bar animation for the caller to await.
        /// </summary>
        public Task ShowMissionProgressAsync(BB.Features.Chef.Domain.Models.ChefMissionModel missionStatus)
        {
            _missionIndicatorComponent.Update(
                missionStatus.State,
                missionStatus.CurrentBingoCount,
                missionStatus.TotalBingoCount,
                missionStatus.NextMissionStartTime);

            return _missionIndicatorComponent.ShowProgressBarAsync();
        }

        protected override void OnDispose()
        {
            _badgesComponent.Dispose();
            // The handler is detached before the countdown is disposed, and the base disposal runs
            // last.
            _chestCountdown.Stopped -= OnChestCountdownStopped;
            _chestCountdown.Dispose();
            _missionIndicatorComponent.Dispose();

            base.OnDispose();
        }

        private void OnChestCountdownStopped(TimeSpan time)
        {
            ChestCountdownStopped();
        }

        private void ToggleAvailability(bool isAvailable)
        {
            _availabilityStates.ToState(isAvailable ? "normal" : "coming_soon");
        }

        private void Reset()
        {
            _chestCountdown.Reset();
            _additionalItemComponent.Reset();
        }

        /// <summary>
        /// Inactive and Unlocked switch state at once. Unlocking awaits the transition before
        /// raising IconUnlocked, and any other value throws ArgumentOutOfRangeException.
        /// </summary>
        private async Task SetLockStateAsync(ItemLockState state)
        {
            switch (state)
            {
                case ItemLockState.Inactive:
                    _widgetStates.ToState("inactive");
                    break;
                case ItemLockState.Unlocking:
                    await _widgetStates.ToStateAsync("unlocking");
                    IconUnlocked();
                    break;
                case ItemLockState.Unlocked:
                    _widgetStates.ToState("active");
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(state), state, null);
            }
        }
    }
}
