/*
 * Shows an empty garden spot as a glowing "btn_plus" control that plays an unlock state change and
 * forwards clicks on its "btn_v" button to the base class's click handling.
 */
using System.Threading.Tasks;

using BB.Features.Chef.Popup.Garden.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Garden.Field
{
    internal class ChefGardenEmptySpotView : ChefGardenGlowingSpotViewBase<ChefGardenEmptySpot>, IChefGardenEmptySpotView
    {
        private readonly IControlComponentHolder _spotStates;

        public ChefGardenEmptySpotView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base("btn_plus", rootNode, contentManager)
        {
            _spotStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("spot_unlocked_states");
            
            var btn = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_v");
            // Clicks reach the base DoClick, so selection logic stays in the shared base.
            btn.Clicked += DoClick;
        }

        /// <summary>
        /// Only stores the model; nothing visual changes here.
        /// </summary>
        public override void Setup(ChefGardenEmptySpot spot) => Spot = spot;

        public Task UnlockAsync() => _spotStates.ToStateAsync("unlocked");
    }
}
