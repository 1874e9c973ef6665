/*
 * Wraps a loaded bubble-click control. Its state holder is found by id once at construction, so
 * Show only switches it to the show state.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Doors.MiniGame.Views
{
    public class DoorsBubbleClickView : UiControl, IDoorsBubbleClickView
    {
        private readonly IControlComponentHolder _states;

        public DoorsBubbleClickView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _states = rootNode.FindById<IControlComponentHolder>("bubble_click");
        }

        public void Show()
        {
            _states.ToState("show");
        }
    }
}
