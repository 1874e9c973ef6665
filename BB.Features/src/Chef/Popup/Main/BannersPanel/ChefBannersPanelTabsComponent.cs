/*
 * Runs the four-tab banners panel of a popup. The constructor looks up tab buttons, state holders,
 * tooltips and content containers by id under the given root node. Button clicks are only
 * forwarded through TabClicked. Switching the visible tab is left to the caller, through
 * SetInitialTab for an instant jump or SetActiveTabAsync for animated transitions. The garden and
 * mission buttons carry red flag indicators, and the slider tab has a special-dish indication with
 * its own content and visibility states. Each tooltip hides on the first touch event reported by
 * the input manager, and Dispose removes any tooltip handler still subscribed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Chef.Common.Indicators;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.Utils;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    internal class ChefBannersPanelTabsComponent : IChefBannersPanelTabsComponent, IDisposable
    {
        private readonly InputManager _inputManager;
        private readonly FlagIndicator _gardenRedIndicator;
        private readonly FlagIndicator _missionRedIndicator;
        private readonly IControlComponentHolder _clipSwitcherStates;
        private readonly IControlComponentHolder _indicationVisibilityStates;
        private readonly IControlComponentHolder _indicationStates;
        private readonly IControlComponentHolder _missionBasketChaseTooltipStates;
        private readonly IControlComponentHolder _plantTooltipStates;
        private readonly IControlComponentHolder _specialTooltipStates;
        /// <summary>
        /// Tab currently shown. Its integer value forms the "from" half of the content transition
        /// name in SetActiveTabAsync. Until SetInitialTab or SetActiveTabAsync assigns it, it holds
        /// the enum's zero value.
        /// </summary>
        private BannersPanelTabType _currentTab;

        protected readonly IControlComponentHolder ContentStates;
        /// <summary>
        /// Maps each tab to the state holder of its button (the "switch_*" node), not to the
        /// clickable widget. Animated and instant button states are both driven through this map.
        /// </summary>
        protected readonly Dictionary<BannersPanelTabType, IControlComponentHolder> TabButtonsByType = new Dictionary<BannersPanelTabType, IControlComponentHolder>();
        /// <summary>
        /// Static content state names, used only by SetInitialTab. Animated switches build their
        /// state names from tab numbers instead.
        /// </summary>
        protected readonly Dictionary<BannersPanelTabType, string> TabContentStatesByType = new Dictionary<BannersPanelTabType, string>();
        /// <summary>
        /// Clickable widgets, kept only so that all of them can be disabled while a tab transition
        /// runs.
        /// </summary>
        protected readonly IList<WidgetNode> TabButtons = new List<WidgetNode>();

        /// <summary>
        /// Starts with an empty handler, so OnTabClicked can invoke it without a null check.
        /// </summary>
        public event Action<BannersPanelTabType> TabClicked = a => { };

        public ChefBannersPanelTabsComponent(ContainerNode rootNode, InputManager inputManager)
        {
            _inputManager = inputManager;

            _missionBasketChaseTooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("mission_tooltip");
            _plantTooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("plant_tooltip");
            _specialTooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("special_tooltip");

            var leaderboardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("switch_leaderboard");
            var leaderboardButtonWidget = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_leaderboard");
            // Clicks only raise TabClicked. The listener decides whether to call
            // SetActiveTabAsync.
            leaderboardButtonWidget.Clicked += () => OnTabClicked(BannersPanelTabType.LeaderBoard);

            var specialStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("switch_special");
            var specialButtonWidget = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_special");
            specialButtonWidget.Clicked += () => OnTabClicked(BannersPanelTabType.Slider);

            var gardenStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("switch_garden");
            var gardenButtonWidget = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_garden_panel");
            gardenButtonWidget.Clicked += () => OnTabClicked(BannersPanelTabType.Garden);

            var missionStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("switch_mission");
            var missionButtonWidget = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_mission");
            missionButtonWidget.Clicked += () => OnTabClicked(BannersPanelTabType.Mission);

            ContentStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("content_tabs");

            _indicationVisibilityStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("indications");
            _indicationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("indication_states");
            // The indicators sit on the button widgets, not on the switch state holders. Each
            // toggles a "red_indication" child between "on" and "off".
            _gardenRedIndicator = new FlagIndicator(gardenButtonWidget, "red_indication", visibleState: "on", invisibleState: "off");
            _missionRedIndicator = new FlagIndicator(missionButtonWidget, "red_indication", visibleState: "on", invisibleState: "off");
            _clipSwitcherStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("clip_switch");

            LeaderBoardContainer = rootNode.FindByIdAndVerify<ContainerNode>("table_ph");
            SliderContainer = rootNode.FindByIdAndVerify<ContainerNode>("tab_special");
            GardenContainer = rootNode.FindByIdAndVerify<ContainerNode>("garden_ph");
            MissionContainer = rootNode.FindByIdAndVerify<ContainerNode>("mission_ph");

            TabButtonsByType[BannersPanelTabType.LeaderBoard] = leaderboardStates;
            TabButtonsByType[BannersPanelTabType.Slider] = specialStates;
            TabButtonsByType[BannersPanelTabType.Garden] = gardenStates;
            TabButtonsByType[BannersPanelTabType.Mission] = missionStates;

            TabContentStatesByType[BannersPanelTabType.LeaderBoard] = "content_leaderboard";
            TabContentStatesByType[BannersPanelTabType.Slider] = "content_special";
            TabContentStatesByType[BannersPanelTabType.Mission] = "content_mission";
            TabContentStatesByType[BannersPanelTabType.Garden] = "content_garden";

            TabButtons.Add(leaderboardButtonWidget);
            TabButtons.Add(specialButtonWidget);
            TabButtons.Add(gardenButtonWidget);
            TabButtons.Add(missionButtonWidget);
        }

        public ContainerNode LeaderBoardContainer { get; }

        public ContainerNode SliderContainer { get; }

        public ContainerNode GardenContainer { get; }

        public ContainerNode MissionContainer { get; }

        public Task ShowSpecialDishIndicationWithAnimationAsync(SliderTabIndication indication)
        {
            // The content state is set instantly before the visibility animation starts, so the
            // animated show already displays the right indication.
            _indicationStates.ToState(ToIndicationState(indication));

            return _indicationVisibilityStates.ToStateAsync("show_anim");
        }

        public void ShowSpecialDishIndication(SliderTabIndication indication)
        {
            _indicationStates.ToState(ToIndicationState(indication));
            // Same as the animated variant, but jumps straight to the final visible state and
            // returns nothing to await.
            _indicationVisibilityStates.ToState("show_static");
        }

        public Task HideSpecialDishIndicationWithAnimationAsync()
        {
            return _indicationVisibilityStates.ToStateAsync("hide_anim");
        }

        public void HideSpecialDishIndication()
        {
            _indicationVisibilityStates.ToState("hide_static");
        }

        public void UpdateGardenStatus(bool showIndication)
        {
            _gardenRedIndicator.SetVisible(showIndication);
        }

        public void UpdateMissionStatus(bool showIndication)
        {
            _missionRedIndicator.SetVisible(showIndication);
        }

        public void ToggleClip(bool isClipped)
        {
            // true selects "clip", false selects "no_clip".
            _clipSwitcherStates.ToState(isClipped ? "clip" : "no_clip");
        }

        public async Task SetActiveTabAsync(BannersPanelTabType tab)
        {
            // All four buttons are disabled while the transitions run, so a second click cannot
            // start an overlapping switch from a stale _currentTab.
            TabButtons.ForEach(b => b.Disabled = true);

            // Content and both buttons animate in parallel. The content state is named from the
            // numeric tab values: if the current tab were 1 and the new one 3, the state would be
            // "switch_1_3".
            await Task.WhenAll(
                ContentStates.ToStateAsync($"switch_{(int) _currentTab}_{(int) tab}"),
                ActivateButtonAsync(tab),
                DeactivateButtonAsync(_currentTab)
            );

            // Assigned only after all three transitions finish. If one of them throws, the
            // exception leaves the method before this line, so the tab is not recorded and the
            // buttons stay disabled.
            _currentTab = tab;

            TabButtons.ForEach(b => b.Disabled = false);
        }

        /// <summary>
        /// Instant, unanimated setup that also gives _currentTab a real starting value for later
        /// animated switches. A tab type outside the four registered ones throws from the
        /// dictionary lookup.
        /// </summary>
        public void SetInitialTab(BannersPanelTabType tab)
        {
            ContentStates.ToState(TabContentStatesByType[tab]);
            UpdateTabButtons(tab);
            _currentTab = tab;
        }

        public async Task ShowMissionTooltipAsync()
        {
            // The handler is subscribed before the show animation starts, so a touch during the
            // animation already hides the tooltip. It is removed when the show finishes, unless
            // the handler removed itself earlier on a touch.
            _inputManager.PropagatingEvent += MissionTooltipOnPropagationEvent;
            await _missionBasketChaseTooltipStates.ToStateAsync("show");
            _inputManager.PropagatingEvent -= MissionTooltipOnPropagationEvent;
        }

        public async Task ShowPlantTooltipAsync()
        {
            _inputManager.PropagatingEvent += PlantTooltipOnPropagationEvent;
            await _plantTooltipStates.ToStateAsync("show");
            _inputManager.PropagatingEvent -= PlantTooltipOnPropagationEvent;
        }

        public async Task ShowSpecialTooltipAsync()
        {
            _inputManager.PropagatingEvent += SpecialTooltipOnPropagationEvent;
            await _specialTooltipStates.ToStateAsync("show");
            _inputManager.PropagatingEvent -= SpecialTooltipOnPropagationEvent;
        }

        public void Dispose()
        {
            // Covers the case where a show call is still awaiting when the component is discarded.
            // The button click lambdas are not detached here.
            _inputManager.PropagatingEvent -= SpecialTooltipOnPropagationEvent;
            _inputManager.PropagatingEvent -= MissionTooltipOnPropagationEvent;
            _inputManager.PropagatingEvent -= PlantTooltipOnPropagationEvent;
        }

        private void OnTabClicked(BannersPanelTabType tabType)
        {
            TabClicked(tabType);
        }

        private void UpdateTabButtons(BannersPanelTabType tab)
        {
            // Every registered button is set instantly: the chosen tab becomes "active" and the
            // other three become "inactive".
            foreach (var button in TabButtonsByType)
            {
                button.Value.ToState(
                    button.Key == tab
                        ? "active"
                        : "inactive");
            }
        }

        private static string ToIndicationState(SliderTabIndication indication)
        {
            switch (indication)
            {
                case SliderTabIndication.Live:
                    return "live";
                case SliderTabIndication.Ready:
                    return "ready";
                case SliderTabIndication.ReadyNew:
                    return "ready_new";
                // Any value without its own case, including values added to the enum later, maps
                // to "empty".
                default:
                    return "empty";
            }
        }

        private Task ActivateButtonAsync(BannersPanelTabType tab)
        {
            // Uses the animated "to_active" transition, unlike the static "active" state set by
            // UpdateTabButtons.
            return TabButtonsByType[tab].ToStateAsync("to_active");
        }

        private Task  DeactivateButtonAsync(BannersPanelTabType tab)
        {
            // The animated counterpart of "inactive". It is called with the previous tab while the
            // new tab activates.
            return TabButtonsByType[tab].ToStateAsync("to_inactive");
        }

        private void SpecialTooltipOnPropagationEvent(Event @event)
        {
            // Non-touch events are ignored and leave the handler subscribed. The first touch hides
            // the tooltip, and the handler then unsubscribes itself so later touches do nothing.
            if (@event is TouchEvent)
            {
                _specialTooltipStates.ToState("hide");
                _inputManager.PropagatingEvent -= SpecialTooltipOnPropagationEvent;
            }   
        }

        private void MissionTooltipOnPropagationEvent(Event @event)
        {
            if (@event is TouchEvent)
            {
                // Same pattern as the special tooltip, applied to the mission tooltip state
                // holder.
                _missionBasketChaseTooltipStates.ToState("hide");
                _inputManager.PropagatingEvent -= MissionTooltipOnPropagationEvent;
            }   
        }

        private void PlantTooltipOnPropagationEvent(Event @event)
        {
            if (@event is TouchEvent)
            {
                // Same pattern, applied to the plant tooltip.
                _plantTooltipStates.ToState("hide");
                _inputManager.PropagatingEvent -= PlantTooltipOnPropagationEvent;
            }   
        }
    }
}
