/*
 * Tooltip loaded from a scene resource. It re-raises its button's clicks as TooltipButtonClicked
 * and reports its root node's rectangle as its bounds.
 */
using System;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.Views
{
    [SceneResource("builtin/hud/tooltips", "tooltip_to_next_city.object")]
    public partial class StarsToNextCityTooltip : OneWayTooltip, IStarsToNextCityTooltip
    {
        /// <summary>
        /// Starts with an empty handler so the forwarding lambda can raise it without a null check.
        /// </summary>
        public event Action TooltipButtonClicked = () => { };

        public StarsToNextCityTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager)
            : base(rootNode, contentManager, inputManager)
        {
            _tooltip_button.Clicked += () => TooltipButtonClicked();
        }

        protected override Rectangle GetBoundingRect()
        {
            return _rootNode.BoundingRect;
        }
    }
}
