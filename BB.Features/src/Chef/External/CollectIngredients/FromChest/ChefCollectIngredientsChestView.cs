/*
 * Wraps one chest widget in the scene. The constructor looks up its nodes by id. Each animation
 * method moves the chest's state holder to a named state and returns that transition's Task. The
 * benefit variants first fill in tier, percent text and badge through SetupBenefit, then run the
 * chest animation and the benefit badge animation together with Task.WhenAll. Chest button clicks
 * are forwarded through ChestButtonClicked, and BlockEvents turns off input on the root node until
 * the returned handle is disposed.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;

using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal class ChefCollectIngredientsChestView : UiControl, IChefIngredientsChestView
    {
        private readonly IControlComponentHolder _chestControl;
        private readonly IControlComponentHolder _countTextControl;
        private readonly AbstractTextRendererNode _countText;
        private readonly IControlComponentHolder _storeBenefitBadgeStates;
        private readonly IControlComponentHolder _tierStates;
        /// <summary>
        /// Every node with this id gets the same percent text, so the layout may repeat the badge
        /// percent in several places.
        /// </summary>
        private readonly IReadOnlyList<AbstractTextRendererNode> _storeBenefitPercentTextNodes;
        /// <summary>
        /// These two nodes are looked up without verification and are only used through
        /// null-conditional calls, so a null node is simply skipped.
        /// </summary>
        private readonly AbstractTextRendererNode _shufflesText;
        private readonly IControlComponentHolder _badgeStates;

        /// <summary>
        /// Starting with an empty delegate lets the button lambda raise the event with no
        /// subscribers and without a null check.
        /// </summary>
        public event Action ChestButtonClicked = delegate { };

        public ChefCollectIngredientsChestView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager)
          : base(rootNode, contentManager)
        {
            _chestControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("chest_anim");
            _countTextControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("chests_number_cont");
            _countText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("chests_number");
            _storeBenefitBadgeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("chest_benefit_badge");
            _tierStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("benefit_tiers");
            _storeBenefitPercentTextNodes = rootNode.FindAllById<AbstractTextRendererNode>("chest_benefit_badge_percent");
            _shufflesText = rootNode.FindById<AbstractTextRendererNode>("shuffles_num");
            _badgeStates = rootNode.FindById<IControlComponentHolder>("badge_type");
            // The lambda reads ChestButtonClicked at click time, so handlers added after
            // construction are still called.
            rootNode.FindByIdAndVerify<ButtonNode>("chest_button").Clicked += () => ChestButtonClicked();
        }

        /// <summary>
        /// Write-only: the popup writes chests remaining here, and the value is shown as plain
        /// integer text.
        /// </summary>
        public int Number
        {
            set => _countText.SetText(value.ToString());
        }

        /// <summary>
        /// Maps true to the "visible" state and false to "invisible" on the counter container.
        /// </summary>
        public bool NumberIsVisible
        {
            set => _countTextControl.ToState(value ? "visible" : "invisible");
        }

        public Task ShowAsync()
        {
            return _chestControl.ToStateAsync("show");
        }

        public Task ShowBenefitAsync()
        {
            return _chestControl.ToStateAsync("show_benefit");
        }

        public Task OpenAsync()
        {
            return _chestControl.ToStateAsync("open");
        }

        public Task ShowFastAsync()
        {
            return _chestControl.ToStateAsync("show_closed");
        }

        public Task OpenFirstAsync()
        {
            return _chestControl.ToStateAsync("bounce_count");
        }

        public Task OpenNextAsync()
        {
            return _chestControl.ToStateAsync("repeat");
        }

        public Task OpenExtraAsync()
        {
            return _chestControl.ToStateAsync("repeat_with_extra_loot");
        }

        public Task SkipAsync()
        {
            return _chestControl.ToStateAsync("skip_fade_anim");
        }

        public Task HideAsync()
        {
            return _chestControl.ToStateAsync("hide");
        }

        /// <summary>
        /// Does nothing when the shuffles_num node is missing, which is why it can be called on any
        /// chest layout.
        /// </summary>
        public void SetShufflesAmountSafe(int amount)
        {
            _shufflesText?.SetText(amount.ToString());
        }

        /// <summary>
        /// Input stays blocked until the returned handle is disposed, which sets BlockEvents back
        /// to false.
        /// </summary>
        public IDisposable BlockEvents()
        {
            _rootNode.BlockEvents = true;
            return new DisposableSource(() => _rootNode.BlockEvents = false);
        }

        public Task ShowWithBenefitAsync(ChefStoreBenefitModel benefit)
        {
            return ShowWithBenefitInternalAsync(ShowAsync, benefit);
        }

        public void SetupBenefit(ChefStoreBenefitModel benefit)
        {
            // The tier state name is built from the tier id, so a TierId of 2 selects the state
            // "type_2".
            _tierStates.ToState("type_" + benefit.TierId);

            string percentText = benefit.Percent.ToString();
            _storeBenefitPercentTextNodes.ForEach(x => x.SetText(percentText));

            // The badge state is only changed when the flag is set; otherwise the badge keeps
            // whatever state it already had.
            if (benefit.IsExtraMultiplier)
            {
                _badgeStates?.ToState("extramultiplier");
            }
        }

        public Task ShowFastWithBenefitAsync(ChefStoreBenefitModel benefit)
        {
            return ShowWithBenefitInternalAsync(ShowFastAsync, benefit);
        }

        public Task OpenBenefitAsync()
        {
            // Uses the same "repeat" chest animation as OpenNextAsync, and switches the benefit
            // badge on at the same time.
            return Task.WhenAll(OpenNextAsync(), _storeBenefitBadgeStates.ToStateAsync("badge_on"));
        }

        public Task HideBenefitAsync()
        {
            return _storeBenefitBadgeStates.ToStateAsync("badge_hide");
        }

        /// <summary>
        /// SetupBenefit runs synchronously before either animation starts, so tier, percent and
        /// badge are in place when they become visible.
        /// </summary>
        private Task ShowWithBenefitInternalAsync(Func<Task> showFunc, ChefStoreBenefitModel benefit)
        {
            SetupBenefit(benefit);
            return Task.WhenAll(showFunc(), _storeBenefitBadgeStates.ToStateAsync("show_once"));
        }
    }
}
