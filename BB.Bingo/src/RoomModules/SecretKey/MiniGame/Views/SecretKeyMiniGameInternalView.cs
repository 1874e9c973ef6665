/*
 * Wraps a loaded scene whose "internal" control node is switched to the "pick" state by Show,
 * directly, without returning an action to wait on.
 */
namespace BB.Bingo.RoomModules.SecretKey.MiniGame.Views
{
    using Assets;
    using ContentSystem.Scenes;
    using Monosyne.Content;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using MonosyneExt.Utils;

    internal class SecretKeyMiniGameInternalView : UiControl, ISecretKeyMiniGameInternalView
    {
        private const string ControlId = "internal";

        private const string PickState = "pick";

        private readonly IControlComponentHolder _controlHolder;

        public SecretKeyMiniGameInternalView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Looked up once at construction; Show relies on this node being found.
            _controlHolder = _rootNode.FindById<ControlNode>(ControlId);
        }

        public void Show()
        {
            _controlHolder.ToState(PickState);
        }
    }
}
