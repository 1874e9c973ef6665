/*
 * A summary variant of the collected-ingredient view. It keeps the base binding, shuffle and hide
 * behavior, but replaces the rarity and exclusive animations with a single lightswipe that turns
 * on regardless of rarity or special flag.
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
    internal class ChefIngredientSummaryView : ChefIngredientCollectedView, IChefIngredientSummaryView
    {
        private readonly IControlComponentHolder _lightswipeStates;

        public ChefIngredientSummaryView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader)
            : base(rootNode, contentManager, remoteResourceLoader)
        {
            _lightswipeStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("lightswipe");
        }

        public override void PlayAnimations(RewardRarity rarity, bool isSpecial)
        {
            _lightswipeStates.ToState("on");
        }

        /// <summary>
        /// The returned task is the lightswipe state change alone, so callers that await it wait on
        /// nothing else.
        /// </summary>
        public override Task PlayAnimationsAsync(RewardRarity rarity, bool isSpecial)
        {
            return _lightswipeStates.ToStateAsync("on");
        }
    }
}
