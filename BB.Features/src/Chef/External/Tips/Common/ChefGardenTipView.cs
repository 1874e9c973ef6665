/*
 * Shows a garden tip by running the shared base Setup on the model and then switching one state
 * holder, found by the id "type_states", to a state picked from the tip type. The holder is looked
 * up once in the constructor and reused by every Configure call.
 */
using System;
using BB.Features.Chef.External.Tips.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.Tips.Common
{
    /// <summary>
    /// Tip for garden actions. Only the watering and collect types have states; any other type
    /// throws after Setup has already run.
    /// </summary>
    internal class ChefGardenTipView : ChefTipView, IChefGardenTipView
    {
        private readonly IControlComponentHolder _typeStates;

        public ChefGardenTipView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _typeStates = rootNode.FindById<IControlComponentHolder>("type_states");
        }

        public void Configure(ChefGardenExternalTipModel model)
        {
            Setup(model);

            // Each supported type maps to one fixed state name with no prefix, so the scene needs
            // both of these states.
            switch (model.Type)
            {
                case ChefGardenTipType.ReadyToWaterGarden:
                    _typeStates.ToState("garden_water");
                    break;
                case ChefGardenTipType.ReadyToCollectIngredient:
                    _typeStates.ToState("garden_collect");
                    break;
                default:
                    throw new ArgumentException($"Unsupported tip type {model.Type}");
            }
        }
    }
}
