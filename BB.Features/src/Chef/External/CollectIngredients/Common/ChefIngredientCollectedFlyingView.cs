/*
 * A collected-ingredient view for an ingredient that flies out of a chest and then settles into
 * place. Its constructor reads the durations of the delay, fly and align states from the
 * appearance control. A caller can therefore time its own sequence against those values rather
 * than wait on the animations. Each step method switches the appearance control to one named state
 * and returns without waiting.
 */
using System.Threading.Tasks;
using Facebook.Common;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Models;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.CollectIngredients.Common
{
    internal class ChefIngredientCollectedFlyingView : ChefIngredientCollectedView, IChefIngredientCollectedFlyingView
    {
        private const string FlyFromChestState = "fly_ingredient";
        private const string AlignState = "align_ingredient";
        private readonly IControlComponentHolder _lightswipeStates;

        public ChefIngredientCollectedFlyingView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader)
            : base(rootNode, contentManager, remoteResourceLoader)
        {
            // Each duration is looked up by state name on the appearance control, so it reflects
            // whatever animation the layout defines for that state.
            FlyDelayMs = AppearanceControl.FindStateDuration("delay");
            FlyFromChestDurationMs = AppearanceControl.FindStateDuration(FlyFromChestState);
            AlignDurationMs = AppearanceControl.FindStateDuration(AlignState);
            AlignFastDurationMs = AppearanceControl.FindStateDuration("align_ingredient_fast");
            _lightswipeStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("lightswipe");
        }

        public float FlyDelayMs { get; }

        public float FlyFromChestDurationMs { get; }

        public float AlignDurationMs { get; }

        public float AlignFastDurationMs { get; }

        public void ShowAmount(long amount)
        {
            Amount.SetValue(amount);
        }

        public void Blink(bool isFastMode)
        {
            // Fast mode picks a separate blink state rather than changing the speed of the normal
            // one.
            AppearanceControl.ToState(isFastMode ? "ingredient_blink_fast" : "ingredient_blink");
        }

        /// <summary>
        /// Rarity and the special flag are ignored; both overrides only turn the lightswipe on, and
        /// the async one returns the task of that state change.
        /// </summary>
        public override void PlayAnimations(RewardRarity rarity, bool isSpecial)
        {
            _lightswipeStates.ToState("on");
        }

        public override Task PlayAnimationsAsync(RewardRarity rarity, bool isSpecial)
        {
            return _lightswipeStates.ToStateAsync("on");
        }

        public void FlyFromChest()
        {
            AppearanceControl.ToState(FlyFromChestState);
        }

        public void ShowAlignAnimation()
        {
            AppearanceControl.ToState(AlignState);
        }

        public void ToShowState()
        {
            AppearanceControl.ToState("show");
        }
    }
}
