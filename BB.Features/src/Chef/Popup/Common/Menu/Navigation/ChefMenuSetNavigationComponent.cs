/*
 * Wraps the buttons found under a root node with the prefix "set_btn_" into set button components
 * ordered by index, and re-raises their clicks as CategorySetClicked. It marks which set is open
 * through one shared state holder. Lookups for the tooltip position and unlock animation match a
 * set by Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;
using BB.UI.ModelView;
using BB.Utils;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Common.Menu.Navigation
{
    internal class ChefMenuSetNavigationComponent : IChefMenuSetNavigationComponent
    {
        #region EVENTS

        public event Action<CategorySetModel> CategorySetClicked = _ => { };

        #endregion

        #region FIELDS

        private readonly IControlComponentHolder _setButtonsStates;
        private readonly IReadOnlyList<ChefMenuSetButtonComponent> _setButtonComponents;

        #endregion

        #region CTORS

        public ChefMenuSetNavigationComponent(ContainerNode rootNode)
        {
            _setButtonsStates = rootNode.FindById<IControlComponentHolder>("btns_order");

            _setButtonComponents = rootNode.FindIndexed<AbstractButtonNode>("set_btn_")
                .Select(b => new ChefMenuSetButtonComponent(b.Value, b.Key))
                .OrderBy(b => b.ButtonIndex)
                .ToList();

            // Every button's click is forwarded, so subscribers need one handler for all set
            // buttons.
            _setButtonComponents.ForEach(b => b.Clicked += categorySet => CategorySetClicked.Invoke(categorySet));
        }

        #endregion

        #region METHODS

        public void ConfigureButtons(
            IReadOnlyList<CategorySetModel> categorySets,
            bool withBackgrounds = true,
            bool withCompletions = true)
        {
            // Buttons and sets are paired by position, so categorySets needs at least as many
            // entries as there are buttons; extra sets are ignored.
            _setButtonComponents.ForEach((b, i) => b.Update(categorySets[i], withBackgrounds, withCompletions));
        }

        public void OpenSet(int setOrderId)
        {
            // One state per set on the shared holder; for example, OrderId 2 selects "set_2".
            _setButtonsStates.ToState($"set_{setOrderId}");
        }

        public Vector2D GetSetLockedTooltipPosition(CategorySetModel setModel)
        {
            // First throws InvalidOperationException when no button holds a set with this Id.
            return _setButtonComponents
                .First(b => b.CategorySetModel.Id == setModel.Id)
                .TooltipPosition;
        }

        public Task PlayUnlockSetAnimationAsync(CategorySetModel setModel)
        {
            // Starts the button's unlock animation with no cancellation token.
            return _setButtonComponents
                .First(b => b.CategorySetModel.Id == setModel.Id)
                .PlayUnlockAnimationAsync();
        }

        #endregion
    }
}
