/*
 * Exposes the stars header overlay scene, whose tooltip placeholders are found by id and addressed
 * by milestone number. InitializeComponents looks up the three tooltip nodes and a tutorial node.
 * The getters map a 1-based milestone onto the placeholder array.
 */
using BB.Assets;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.Views
{
    [SceneResource("builtin/bingo/bingo_game", "header_overlay_stars#.object")]
    internal class HeaderWithStarsOverlayView : UiControl, IHeaderWithStarsOverlayView
    {
        private readonly ContainerNode[] _tooltipPlaceholders;

        private ControlNode _tooltip_ph_3;
        private ControlNode _tooltip_ph_2;
        private ControlNode _tooltip_ph_1;
        private ControlNode _bingo_city_tutorial_1_ph;

        public HeaderWithStarsOverlayView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // The array copies the values that the three fields hold when this constructor body
            // runs, in milestone order from 1 to 3.
            _tooltipPlaceholders = new ContainerNode[]
            {
                _tooltip_ph_1,
                _tooltip_ph_2,
                _tooltip_ph_3
            };
        }

        public Vector2D GetTooltipWorldPosition(int milestone)
        {
            // Milestone numbers are 1-based, so milestone 1 maps to tooltip_ph_1 and milestone 3
            // to tooltip_ph_3. Any value outside 1 to 3 throws IndexOutOfRangeException.
            return _tooltipPlaceholders[milestone - 1].CalculateLocalToWorld(Vector2D.Zero);
        }

        public ContainerNode GetTooltipPlaceholder(int milestone)
        {
            // Uses the same 1-based mapping; the stars widget passes 1, the unlock milestone or
            // the last milestone.
            return _tooltipPlaceholders[milestone - 1];
        }

        protected override void InitializeComponents()
        {
            _tooltip_ph_3 = _rootNode.FindById<ControlNode>("tooltip_ph_3");
            _tooltip_ph_2 = _rootNode.FindById<ControlNode>("tooltip_ph_2");
            _tooltip_ph_1 = _rootNode.FindById<ControlNode>("tooltip_ph_1");
            _bingo_city_tutorial_1_ph = _rootNode.FindById<ControlNode>("bingo_city_tutorial_1_ph");

            base.InitializeComponents();
        }
    }
}
