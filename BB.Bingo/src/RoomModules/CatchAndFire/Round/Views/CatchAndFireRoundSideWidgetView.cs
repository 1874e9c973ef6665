/*
 * Wraps the round counter widget scene. The constructor resolves the fly target placeholder, two
 * state holders and the counter text node by id. Visibility and mode are handled by separate
 * holders: the holder with id "mode" gets the "show" state, and the holder with id "fuel" gets the
 * mode_N states.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CatchAndFire.Round.Views
{
    internal class CatchAndFireRoundSideWidgetView : UiControl, ICatchAndFireRoundSideWidgetView
    {
        private readonly AbstractNode _targetNode;
        private readonly IControlComponentHolder _modeStates;
        private readonly IControlComponentHolder _widgetStates;
        private readonly AbstractTextRendererNode _counterTextNode;

        public CatchAndFireRoundSideWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            _targetNode = rootNode.FindByIdAndVerify<AbstractNode>("target_ph");
            _modeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("fuel");
            _widgetStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("mode");
            _counterTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("amount_tf");
        }

        public void Show()
        {
            // Switches the holder with id "mode" to "show"; the mode_N states are set separately
            // through SetMode.
            _widgetStates.ToState("show");
        }

        public void SetMode(int modeIndex)
        {
            _modeStates.ToState($"mode_{modeIndex}");
        }

        public void SetBingoCount(int bingosCount)
        {
            // The counter shows the plain integer with no formatting, so 12 is shown as "12".
            _counterTextNode.SetText(bingosCount.ToString());
        }

        public Vector2D GetFlyingItemFlyEndWorldPosition()
        {
            // The controller uses this world position as the end point of the item flight.
            return _targetNode.TransformModel.WorldTransform.Position;
        }
    }
}
