/*
 * Wraps a loaded scene as an item animation view. It finds the state control by the "item_anim"
 * node id at construction, writes text into the "win_txt" node when that node exists, and places a
 * reward icon under the "icon_ph" placeholder. ToPick and ToLost return actions that switch the
 * control to the pick or lost state and wait.
 */
namespace BB.Bingo.RoomModules.SecretKey.MiniGame.Views
{
    using Assets;
    using ContentSystem.Scenes;
    using Monosyne.Actions.Interval;
    using Monosyne.Content;
    using Monosyne.Renderers;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using MonosyneExt;
    using MonosyneExt.Utils;

    internal class SecretKeyMiniGameAnimView : UiControl, ISecretKeyMiniGameAnimView
    {
        /// <summary>
        /// These ids and the state names below must match the node ids and states in the loaded
        /// scene.
        /// </summary>
        private const string ControlNodeId = "item_anim";
        private const string TextNodeId = "win_txt";
        private const string IconPlaceholderNodeId = "icon_ph";

        private const string PickState = "pick";
        private const string LostState = "dis_0";

        private readonly IControlComponentHolder _controlHolder;

        public SecretKeyMiniGameAnimView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _controlHolder = _rootNode.FindById<IControlComponentHolder>(ControlNodeId);
        }

        public void SetText(string text)
        {
            var textNode = _rootNode.FindById<AbstractTextRendererNode>(TextNodeId);
            // Without a text node, SetText does nothing.
            if (textNode == null)
            {
                return;
            }

            textNode.ChangeText(text);
        }

        public void SetRewardIcon(IContentView icon)
        {
            var placeholder = _rootNode.FindById<ContainerNode>(IconPlaceholderNodeId);
            // An icon with a zero bounding rect is added as is, without scaling; any other icon is
            // scaled to fit the placeholder's height.
            if (icon.Content.BoundingRect.IsZero())
            {
                placeholder.AddChild(icon);
            }
            else
            {
                placeholder.AddWithScaling(icon, StretchMode.AdaptToHeight);
            }
        }

        public AbstractIntervalAction ToPick()
        {
            return _controlHolder.ChangeStateAndWait(PickState);
        }

        public AbstractIntervalAction ToLost()
        {
            return _controlHolder.ChangeStateAndWait(LostState);
        }
    }
}
