/*
 * Wraps the badge's scene nodes. It looks up the balance text node and the node that holds the
 * show/hide states by fixed ids when it is built. Show switches to the visible state at once, and
 * HideAsync returns the transition so callers can wait for the animation.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.GemsCards.BuyCardsScreen.ProgressBar
{
    public class GemsCardsBadgeView : UiControl, IGemsCardsBadgeView
    {
        private const string ProgressTextHolderId = "tf_diamond_balance";
        private const string StatesNodeId = "show_states";
        private const string ShowStateId = "show";
        private const string HideStateId = "hide";

        private readonly Monosyne.Scene.V3.AbstractTextRendererNode _progressTextHolder;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _rootStatesNode;

        public GemsCardsBadgeView(Monosyne.Scene.V3.ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _progressTextHolder = _rootNode.FindById<Monosyne.Scene.V3.AbstractTextRendererNode>(ProgressTextHolderId);
            _rootStatesNode = rootNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>(StatesNodeId);
        }

        public void SetProgress(int value)
        {
            // The balance is written as text using the comma-separated formatting helper.
            _progressTextHolder.SetText(value.ToCommaSeparatedString());
        }
        
        public void Show()
        {
            _rootStatesNode.ToState(ShowStateId);
        }

        public Task HideAsync()
        {
            // The returned task lets the controller finish removal only after the hide state is
            // reached.
            return _rootStatesNode.ToStateAsync(HideStateId);
        }
    }
}
