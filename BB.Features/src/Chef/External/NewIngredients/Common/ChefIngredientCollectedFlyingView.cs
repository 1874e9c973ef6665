/*
 * Drives one collected-ingredient view through its fly, align, blink and show animation states,
 * and reports image loading to a statistics watcher. The constructor reads the durations of
 * several appearance states once, so callers can time their own sequencing from these properties.
 * Each public action only switches the appearance control, or the lightswipe holder, to a named
 * state. Setup first re-subscribes to the image's loaded event, then runs the base setup, then
 * registers the ingredient id with the watcher. The first image load after that marks the id as
 * loaded and drops the subscription.
 */
using System.Threading.Tasks;
using BB.Assets.Download;
using BB.Features.Chef.External.NewIngredients.LoadStatistic;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.NewIngredients.Common
{
    internal class ChefIngredientCollectedFlyingView : ChefIngredientCollectedView, IChefIngredientCollectedFlyingView
    {
        private readonly IChefCollectIngredientsPopupStatisticsWatcher _statisticsWatcher;
        private const string FlyFromChestState = "fly_ingredient";
        private const string AlignState = "align_ingredient";
        private readonly IControlComponentHolder _lightswipeStates;

        public int FlyDelayMs { get; }
        public int FlyFromChestDurationMs { get; }
        public int AlignDurationMs { get; }
        public int AlignFastDurationMs { get; }

        public ChefIngredientCollectedFlyingView(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager,
            IRemoteResourceLoader remoteResourceLoader,
            IChefCollectIngredientsPopupStatisticsWatcher statisticsWatcher) : base(rootNode, contentManager, remoteResourceLoader)
        {
            _statisticsWatcher = statisticsWatcher;

            // The durations are looked up once, at construction. "delay" feeds FlyDelayMs and
            // "align_ingredient_fast" feeds AlignFastDurationMs, but no method in this class
            // switches to either state.
            FlyDelayMs = AppearanceControl.FindStateDuration("delay");
            FlyFromChestDurationMs = AppearanceControl.FindStateDuration(FlyFromChestState);
            AlignDurationMs = AppearanceControl.FindStateDuration(AlignState);
            AlignFastDurationMs = AppearanceControl.FindStateDuration("align_ingredient_fast");
            
            _lightswipeStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("lightswipe");
        }

        public void ShowAmount(long amount) => Amount.SetValue(amount);
        public void Blink(bool isFastMode) => AppearanceControl.ToState(isFastMode ? "ingredient_blink_fast" : "ingredient_blink");

        /// <summary>
        /// Rarity and isSpecial are not used. Both overloads only switch the lightswipe holder to
        /// "on", and the async one completes when that transition does.
        /// </summary>
        public override void PlayAnimations(RewardRarity rarity, bool isSpecial) => _lightswipeStates.ToState("on");
        public override Task PlayAnimationsAsync(RewardRarity rarity, bool isSpecial) => _lightswipeStates.ToStateAsync("on");

        public void FlyFromChest() => AppearanceControl.ToState(FlyFromChestState);
        public void ShowAlignAnimation() => AppearanceControl.ToState(AlignState);
        public void ToShowState() => AppearanceControl.ToState("show");

        public override void Setup(ChefIngredientCollectedViewModel viewModel)
        {
            // Subscribing before base.Setup means that an ImageLoaded event raised during the base
            // setup still reaches OnImageLoaded.
            UpdateSubscription();
            base.Setup(viewModel);
            _statisticsWatcher.WatchNew(viewModel.Model.IngredientId);
        }

        private void UpdateSubscription()
        {
            // Removing the handler before adding it keeps exactly one subscription when a reused
            // view is set up again. Removing a handler that is not attached has no effect.
            Image.ImageLoaded -= OnImageLoaded;
            Image.ImageLoaded += OnImageLoaded;
        }

        private void OnImageLoaded(RemoteResourceContentView view)
        {
            // ViewModel is read when the event fires, so the id reported is the one from the
            // latest Setup. The handler then unsubscribes, so only the first load after each Setup
            // is reported.
            _statisticsWatcher.MarkAsLoaded(ViewModel.Model.IngredientId);
            Image.ImageLoaded -= OnImageLoaded;
        }
    }
}
